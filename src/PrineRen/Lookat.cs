/*
 * Points a marker and lookAtObj at the SosigLink nearest to player. Each Update first acts on the
 * target found in the previous frame, then rescans all SosigLink objects with FindObjectsOfType
 * and picks the closest by straight-line distance. mark glides toward the target and is turned to
 * face lookAtObj, while lookAtObj is turned toward the target and the laser is switched on.
 */
using System;
using UnityEngine;
using FistVR;

namespace PrineRen
{
	public class Lookat : MonoBehaviour
	{
        public SosigLink[] currentAI = null;
		public GameObject mark;
		private Vector3 velocity;
		public Transform nearestAI;
		public GameObject lookAtObj;
		public LAPD2019Laser laser;
		public float distanceNearest = 0f;
		public Transform player;

		private void Update()
        {
			// Turns the laser off, hides mark and zeroes the local poses when there is no target
			// or the last measured distance is over 1000.
			if (currentAI == null || nearestAI == null || distanceNearest > 1000f)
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
				// SmoothDamp with a 0.1 s smoothing time; the velocity field carries its state
				// from frame to frame.
				mark.transform.position = Vector3.SmoothDamp(mark.transform.position, nearestAI.transform.position, ref velocity, 0.1f);
				AxisLookAt(lookAtObj.transform, nearestAI.position, Vector3.forward);
				distanceNearest = Vector3.Distance(player.position, nearestAI.transform.position);
			}

			currentAI = UnityEngine.Object.FindObjectsOfType<SosigLink>();
			AxisLookAt(mark.transform, lookAtObj.transform.position, Vector3.forward);
			if (currentAI != null)
			{
				nearestAI = GetNearestGameObject(player, currentAI);
			}
		}

		/// <summary>
		/// Rotates tr_self by the shortest arc that turns its directionAxis onto the direction to
		/// lookPos, then zeroes the local Z roll so the object does not twist.
		/// </summary>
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

		/// <summary>
		/// A linear scan for the smallest distance; ties keep the earlier entry, and an empty array
		/// returns null.
		/// </summary>
		public Transform GetNearestGameObject(Transform player, SosigLink[] objects)
		{
			Transform result = null;
			if (objects.Length > 0)
			{
				result = objects[0].transform;
				float distance = Vector3.Distance(player.position, objects[0].transform.position);
				for (int i = 1; i < objects.Length; i++)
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
