/*
 * Locks a laser and a marker onto the sosig nearest the player. A trigger collider feeds torso
 * links into currentAI. Each Update first shows or hides the laser and mark using the nearestAI
 * picked on the previous frame. It then gathers the links within 15 degrees of the muzzle, purges
 * destroyed entries and picks a new nearestAI with GetNearestGameObject. AxisLookAt turns
 * lookAtObj toward the target and the mark toward lookAtObj.
 */
using FistVR;
using OpenScripts2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PrineRen
{
    public class SPMK6 : MonoBehaviour
    {
        /// <summary>
        /// Filled only by OnTriggerEnter. Links are not removed when they leave the trigger, only
        /// once they compare equal to null.
        /// </summary>
        public List<SosigLink> currentAI = null;
        public GameObject mark;
        public Transform nearestAI;
        public GameObject lookAtObj;
        public LAPD2019Laser laser;
        public GameObject muzzle;
        public Transform player;

        /// <summary>
        /// SmoothDamp's running velocity for the mark, so it must persist between frames.
        /// </summary>
        private Vector3 velocity;
        public float distanceNearest = 0;
        public float muzzleToTarget = 0;

        private void OnTriggerEnter(Collider other)
        {
            // Matching is by object name, so each entry of a torso collider adds its link again.
            if(other.gameObject.name == "Sosig_Torso")
            {
                currentAI.Add(other.gameObject.GetComponent<SosigLink>());
            }
        }

        void Update()
        {
            if (nearestAI != null)
            {
                distanceNearest = Vector3.Distance(player.position, nearestAI.transform.position);
                // Angle in degrees between the player's facing and the target. A target 20 degrees
                // to the side gives 20 and fails the 10 degree test below.
                muzzleToTarget = Vector3.Angle(player.transform.forward, nearestAI.transform.position - player.position);
            }
            // nearestAI here is the previous frame's choice, because it is only refreshed at the
            // end of Update.
            if (currentAI == null || nearestAI == null || distanceNearest > 100 || muzzleToTarget > 10)
            {
                laser.TurnOff();
                mark.SetActive(false);
                mark.transform.localPosition = new Vector3(0, 0, 0);
                lookAtObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                {
                    laser.TurnOn();
                    mark.SetActive(true);
                    // A 0.01 s smoothing time lets the mark catch up with the target almost at
                    // once without a hard jump.
                    mark.transform.position = Vector3.SmoothDamp(mark.transform.position, nearestAI.transform.position, ref velocity, 0.01f);
                    AxisLookAt(lookAtObj.transform, nearestAI.position, Vector3.forward);
                }
            }
            // Runs in both branches, so the mark keeps facing lookAtObj even while hidden.
            AxisLookAt(mark.transform, lookAtObj.transform.position, Vector3.forward);


            if (currentAI != null)
            {
                List<SosigLink> TargetsInSight = new List<SosigLink>();

                for (int i = 0; i < currentAI.Count; i++)
                {
                    // The muzzle cone of 15 degrees is wider than the 10 degree facing cone
                    // checked above.
                    if (currentAI[i] != null && Vector3.Angle(muzzle.transform.forward,currentAI[i].transform.position - muzzle.transform.position) < 15)
                    {
                        TargetsInSight.Add(currentAI[i]);
                    }                 
                }

                // Walks from the end so that removals do not move entries still to be visited.
                for (int i = currentAI.Count - 1; i >= 0; i--)
                {
                    if (currentAI[i] == null)
                    {
                        currentAI.Remove(currentAI[i]);
                    }
                }

                if (TargetsInSight != null)
                {
                    // An empty TargetsInSight yields null, which turns the laser off on the next
                    // frame.
                    nearestAI = GetNearestGameObject(player, TargetsInSight);

                }
            }
        }

        /// <summary>
        /// Rotates tr_self by the smallest turn that points its local directionAxis at lookPos. It
        /// turns about the axis perpendicular to both directions, then clears local roll.
        /// </summary>
        private void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {
            Quaternion v_originDirection = tr_self.rotation;

            Vector3 v_lookAtAxis = lookPos - tr_self.position;
            Vector3 v_directionAxis = tr_self.rotation * directionAxis;

            Vector3 v_normal = Vector3.Cross(v_directionAxis, v_lookAtAxis).normalized;

            // axis 회전량.

            float f_angle = Vector3.Angle(v_directionAxis, v_lookAtAxis);

            tr_self.rotation = Quaternion.AngleAxis(f_angle, v_normal) * v_originDirection;

            tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x,
                                                tr_self.localEulerAngles.y,
                                                0.0f);
        }

        public Transform GetNearestGameObject(Transform player, List<SosigLink> objects)
        {
            Transform selectedObject = null;

            // Returns null for an empty list or when the first entry is null. Later entries are
            // not null-checked here.
            if (objects.Count > 0)
            {
            if (objects[0] != null)
                {
                    selectedObject = objects[0].transform;
                    //Store distance between player and object[0]

                    float distance = Vector3.Distance(player.position, objects[0].transform.position);

                    for (int i = 1; i < objects.Count; i++)
                    {
                        float distance2 = Vector3.Distance(player.position, objects[i].transform.position);

                        // The strict comparison keeps the earlier entry on ties, so distances 5,
                        // 3, 3 select index 1.
                        if (distance > distance2)
                        {
                            distance = distance2;
                            selectedObject = objects[i].transform;
                        }
                    }
                }
            }
            return selectedObject;
        }
    }
}
