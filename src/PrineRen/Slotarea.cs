/*
 * Holds loose objects inside a trigger. A Standard quickbelt-type object that is not held, is not
 * in a slot, and stays in the trigger within 0.25 of either hand is parented to parent and frozen,
 * with gravity off and kinematic on. When a held object leaves the trigger, its physics is turned
 * back on.
 */
using UnityEngine;
using FistVR;
namespace PrineRen
{
	public class Slotarea : MonoBehaviour
	{
		public GameObject parent;
		private void OnTriggerStay(Collider other)
		{
			GameObject gameObject = other.gameObject;
			FVRPhysicalObject fVRPhysicalObject = gameObject.GetComponent<FVRPhysicalObject>();
			// Excluding parent stops the holder from parenting itself.
			if (fVRPhysicalObject != null && gameObject != parent && fVRPhysicalObject.QBSlotType == FVRQuickBeltSlot.QuickbeltSlotType.Standard && !fVRPhysicalObject.m_isHeld && fVRPhysicalObject.m_quickbeltSlot == null)
			{
				float num = Vector3.Distance(fVRPhysicalObject.transform.position, GM.CurrentPlayerBody.LeftHand.transform.position);
				float num2 = Vector3.Distance(fVRPhysicalObject.transform.position, GM.CurrentPlayerBody.RightHand.transform.position);
				// Example: a magazine 0.2 from the left hand is captured; one 0.3 from both hands
				// is left to fall.
				if (num < 0.25f || num2 < 0.25f)
				{
					Rigidbody component = gameObject.GetComponent<Rigidbody>();
					if (component != null)
					{
						gameObject.transform.SetParent(parent.transform);
						component.useGravity = false;
						component.isKinematic = true;
					}
				}
			}
		}
		private void OnTriggerExit(Collider other)
		{
			GameObject gameObject = other.gameObject;
			FVRPhysicalObject fVRPhysicalObject = gameObject.GetComponent<FVRPhysicalObject>();
			// Only held objects are released, so a frozen object stays in place until it is pulled
			// out by hand.
			if (fVRPhysicalObject != null && gameObject != parent && fVRPhysicalObject.QBSlotType == FVRQuickBeltSlot.QuickbeltSlotType.Standard && fVRPhysicalObject.m_isHeld && fVRPhysicalObject.m_quickbeltSlot == null)
			{
				Rigidbody component = gameObject.GetComponent<Rigidbody>();
				if (component != null)
				{
					gameObject.transform.SetParent(null);
					component.useGravity = true;
					component.isKinematic = false;
				}
			}
		}
	}
}
