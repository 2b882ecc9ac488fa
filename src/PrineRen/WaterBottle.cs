/*
 * Simulates a bottle that either drinks or pours, depending on how far the weightInWater object
 * has slid along its local z axis and where the muzzle is. Each frame Update first plays a shake
 * sound once for each rise past 0.08. Then, only while dis is active, it drinks when the muzzle is
 * within 0.25 of a point just below the head, or pours otherwise. Drinking drains 0.5 and adds
 * thirst on the HungryAndThirsty found at Start, while pouring drains 1. When the liquid runs out,
 * the whole thisStuff object is deactivated.
 */
using FistVR;
using HawkMoonScript;
using UnityEngine;

namespace PrineRen
{
    public class WaterBottle : MonoBehaviour
    {
        public GameObject thisStuff;
        public ParticleSystem psWater;
        public HungryAndThirsty hAt;
        public Transform bottleMuzzle;
        public FVRPhysicalObject thisOBJ;
        public GameObject dis;
        public Rigidbody watterBottle;

        /// <summary>
        /// At 100 this lasts about 200 drinking frames or 100 pouring frames, because the drain is
        /// applied per frame and is not scaled by time.
        /// </summary>
        public float lquidLeft = 100;




        public AudioEvent audEvent_Shake;
        /// <summary>
        /// Latch that makes the shake sound play once per rise above 0.08; it resets only after the
        /// weight falls back below 0.08.
        /// </summary>
        public bool isShaked = false;

        public GameObject audioPour;
        public GameObject audioDrink;
        public GameObject weightInWater;
        private void Start()
        {
            // This can find nothing, which is why the thirst update below checks hAt for null.
            hAt = FindObjectOfType<HungryAndThirsty>();
            
        }
        private void Update()
        {
            if (weightInWater.transform.localPosition.z < 0.08f)
            {
                isShaked = false;
            }
            // At exactly 0.08 neither branch runs, so the latch keeps its last state.
            if (weightInWater.transform.localPosition.z > 0.08f)
            {
                if (!(isShaked == true))
                {
                    if (lquidLeft > 0)
                    {
                        SM.PlayCoreSound(FVRPooledAudioType.ImpactSoft, audEvent_Shake, this.transform.position);
                    }
                    isShaked = true;
                }
            }

            // dis works as the on switch for pouring and drinking; while it is inactive, every
            // effect is stopped.
            if (dis.activeInHierarchy == false)
            {
                psWater.Stop();
                audioPour.SetActive(false);
                audioDrink.SetActive(false);
            }
               

            if (dis.activeInHierarchy == true)
            {
                
                // The mouth point is 0.2 units below the head along the head's own up axis, so it
                // follows head tilt.
                Vector3 targetPos = GM.CurrentPlayerBody.Head.transform.position + GM.CurrentPlayerBody.Head.transform.up * -0.2f;

                if (weightInWater.transform.localPosition.z < 0.05f)
                {
                  
                    psWater.Stop();
                    audioPour.SetActive(false);
                    audioDrink.SetActive(false);
                }

                // Between 0.05 and 0.08 the bottle counts as tipped for pouring but gives no shake
                // sound.
                if (weightInWater.transform.localPosition.z >= 0.05f)
                {
                    if (Vector3.Distance(bottleMuzzle.position, targetPos) <= 0.25f)
                    {
                        if (lquidLeft > 0)
                        {
                            lquidLeft -= 0.5f;
                            audioDrink.SetActive(true);
                            psWater.Stop();
                            audioPour.SetActive(false);
                            if (hAt != null)
                            {

                                hAt.levelOfThirsty += 1;
                            }
                        }
                        // This is checked after the drain, so the frame that empties the bottle
                        // also hides it.
                        if (lquidLeft <= 0)
                        {
                            audioDrink.SetActive(false);

                            thisStuff.SetActive(false);
                        }
                    }
                    if (Vector3.Distance(bottleMuzzle.position, targetPos) > 0.25f)
                    {
                        if (lquidLeft > 0)
                        {
                            lquidLeft-=1;
                            psWater.Play();
                            audioPour.SetActive(true);
                            audioDrink.SetActive(false);
                        }
                        if (lquidLeft <= 0)
                        {
                            psWater.Stop();
                            audioPour.SetActive(false);
                            thisStuff.SetActive(false);
                        }
                    }
                }
            }



        }

    }
}
