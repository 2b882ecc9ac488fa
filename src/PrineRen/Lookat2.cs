/*
 * Tracks targets the same way as Lookat, but candidates come from this object's trigger: any
 * collider named Sosig_Torso that enters adds its SosigLink to currentAI. Each Update removes
 * destroyed entries and then picks the remaining entry nearest to player, and the reset distance
 * is 2500. Nothing removes an entry on exit, so a target stays tracked after leaving the trigger
 * until its object is destroyed.
 */
using System.Collections.Generic;
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class Lookat2 : MonoBehaviour
	{
        /// <summary>
        /// Public, so Unity serialization supplies an empty list here even though the initializer
        /// is null.
        /// </summary>
        public List<SosigLink> currentAI = null;
		public GameObject mark;
		private Vector3 velocity;
		public Transform nearestAI;
		public GameObject lookAtObj;
		public LAPD2019Laser laser;
		public float distanceNearest = 0f;
		public Transform player;

        private void OnTriggerEnter(Collider other)
        {
			// Matched by GameObject name; a torso that enters twice is added twice, which only
			// repeats a distance check.
			if (other.gameObject.name == "Sosig_Torso")
			{
				currentAI.Add(other.gameObject.GetComponent<SosigLink>());
			}
		}

        private void Update()
        {
			if (currentAI == null || nearestAI == null || distanceNearest > 2500f)
            {
				laser.TurnOff();
				mark.SetActive(false);
                mark.transform.localPosition = new Vector3(0f, 0f, 0f);
                lookAtObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
			if (nearestAI != null)
            {
				laser.TurnOn();
				mark.SetActive(true);
				mark.transform.position = Vector3.SmoothDamp(mark.transform.position, nearestAI.transform.position, ref velocity, 0.1f);
				AxisLookAt(lookAtObj.transform, nearestAI.position, Vector3.forward);
				distanceNearest = Vector3.Distance(player.position, nearestAI.transform.position);
			}
			AxisLookAt(mark.transform, lookAtObj.transform.position, Vector3.forward);
			if (currentAI != null)
			{
				// Walking backward lets RemoveAt drop destroyed links, which compare equal to null
				// in Unity, without skipping the next entry.
				for (int i = currentAI.Count - 1; i >= 0; i--)
                {
					if (currentAI[i] == null)
                    {
						currentAI.RemoveAt(i);
                    }
                }
				nearestAI = GetNearestGameObject(player, currentAI);
			}
		}

		private void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
		{
			Quaternion rotation = tr_self.rotation;
			Vector3 lookAtAxis = lookPos - tr_self.position;
			Vector3 facingAxis = tr_self.rotation * directionAxis;
			Vector3 axis = Vector3.Cross(facingAxis, lookAtAxis).normalized;
			float angle = Vector3.Angle(facingAxis, lookAtAxis);
			tr_self.rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, 0f);
		}

		public Transform GetNearestGameObject(Transform player, List<SosigLink> objects)
		{
			Transform result = null;
			// Checking only index 0 for null is enough because Update removes destroyed entries
			// just before calling this.
			if (objects.Count > 0 && objects[0] != null)
			{
				result = objects[0].transform;
				float distance = Vector3.Distance(player.position, objects[0].transform.position);
				for (int i = 1; i < objects.Count; i++)
				{
					float distance2 = Vector3.Distance(player.position, objects[i].transform.position);
					if (distance > distance2)
					{
						distance = distance2;
						result = objects[i].transform;
					}
				}
			}
			return result;
		}
	}
}
