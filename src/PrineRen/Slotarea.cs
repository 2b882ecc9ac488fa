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
			GameObject otherObject = other.gameObject;
			FVRPhysicalObject physicalObject = otherObject.GetComponent<FVRPhysicalObject>();
			// Excluding parent stops the holder from parenting itself.
			if (physicalObject != null && otherObject != parent && physicalObject.QBSlotType == FVRQuickBeltSlot.QuickbeltSlotType.Standard && !physicalObject.m_isHeld && physicalObject.m_quickbeltSlot == null)
			{
				float leftHandDistance = Vector3.Distance(physicalObject.transform.position, GM.CurrentPlayerBody.LeftHand.transform.position);
				float rightHandDistance = Vector3.Distance(physicalObject.transform.position, GM.CurrentPlayerBody.RightHand.transform.position);
				// Example: a magazine 0.2 from the left hand is captured; one 0.3 from both hands
				// is left to fall.
				if (leftHandDistance < 0.25f || rightHandDistance < 0.25f)
				{
					Rigidbody rigid = otherObject.GetComponent<Rigidbody>();
					if (rigid != null)
					{
						otherObject.transform.SetParent(parent.transform);
						rigid.useGravity = false;
						rigid.isKinematic = true;
					}
				}
			}
		}
		private void OnTriggerExit(Collider other)
		{
			GameObject otherObject = other.gameObject;
			FVRPhysicalObject physicalObject = otherObject.GetComponent<FVRPhysicalObject>();
			// Only held objects are released, so a frozen object stays in place until it is pulled
			// out by hand.
			if (physicalObject != null && otherObject != parent && physicalObject.QBSlotType == FVRQuickBeltSlot.QuickbeltSlotType.Standard && physicalObject.m_isHeld && physicalObject.m_quickbeltSlot == null)
			{
				Rigidbody rigid = otherObject.GetComponent<Rigidbody>();
				if (rigid != null)
				{
					otherObject.transform.SetParent(null);
					rigid.useGravity = true;
					rigid.isKinematic = false;
				}
			}
		}
	}
}
