/*
 * Runs a launcher every frame. Two levers are read by their X rotation: one sets how steadily the
 * held object follows the hand, and the other cycles an ammo type. The ammo type shows one of
 * three models and tilts the mounted projectile's attachment interface. When disablepiece is
 * active and the launcher is held, the other hand's grip is moved onto a sliding piece. When
 * released, that piece glides back toward fore, clamped to local Z 0 to 0.255. Drawing it below
 * 0.2 with an attachment mounted arms a shot, and its return past 0.240 launches the attachment
 * with force set by the draw.
 */
using System;
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class CBLauncher : MonoBehaviour
    {
        public GameObject switchstable;
        public GameObject normal;
        public GameObject he;
        public GameObject grapple;
        public GameObject typeSwitch;
        public FVRPhysicalObject main;
        public GameObject disablepiece;
        public FVRFireArmAttachmentMount mount;
        public FVRInteractiveObject slidingpiece;
        public Transform fore;
        public Transform foretip;
        public float speed;
        public float stringpower;
        /// <summary>
        /// Latch so that one flip of typeSwitch past 45 degrees advances typenumber only once; it
        /// clears when the switch goes back below 45.
        /// </summary>
        public bool typeSwitched = false;
        /// <summary>
        /// Selected ammo type, 1 to 3. The starting value 4 matches no type block on the first
        /// frame and is wrapped to 1 there, so type 1 first shows on the second frame.
        /// </summary>
        public float typenumber = 4;
        /// <summary>
        /// Taken from the first slot of mount each frame while anything is mounted; cleared after a
        /// shot.
        /// </summary>
        public FVRFireArmAttachment arrow = null;
        /// <summary>
        /// Launch force scale, recomputed from the draw while the sliding piece is held and reset
        /// to 0 after firing.
        /// </summary>
        public float power = 0;
        /// <summary>
        /// Armed flag, set while the piece is drawn below z 0.2 with something mounted.
        /// </summary>
        public bool isPulled = false;
        public bool shoot = false;
        /// <summary>
        /// Force at full draw; power reaches this value when the sliding piece sits at z 0.
        /// </summary>
        public float powerthreshod = 5000;
        /// <summary>
        /// Ensures the hand handoff to slidingpiece happens once per shot; cleared only when a shot
        /// fires.
        /// </summary>
        public bool transferedcontrol = false;
        public FistVR.AudioEvent audioshoot;

        private void Start()
        {
        }

        private void Update()
        {

            // Above 45 degrees the held launcher follows the hand with low move and rotation
            // intensity. At exactly 45 neither branch runs, and the last values remain.
            if (switchstable.transform.localEulerAngles.x > 45f)
            {
                main.MoveIntensity = 0.1f;
                main.RotIntensity = 0.05f;
            }
            if (switchstable.transform.localEulerAngles.x < 45f)
            {
                main.MoveIntensity = 0.5f;
                main.RotIntensity = 0.5f;
            }
            // Each type shows one model and turns the projectile's attachment interface to 0, 45
            // or 90 degrees about X.
            if (typenumber == 1)
            {
                normal.SetActive(true);
                he.SetActive(false);
                grapple.SetActive(false);
                if (arrow != null)
                {
                    arrow.AttachmentInterface.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            if (typenumber == 2)
            {
                normal.SetActive(false);
                he.SetActive(true);
                grapple.SetActive(false);
                if (arrow != null)
                {
                    arrow.AttachmentInterface.transform.localEulerAngles = new Vector3(45, 0, 0);
                }
            }
            if (typenumber == 3)
            {
                normal.SetActive(false);
                he.SetActive(false);
                grapple.SetActive(true);
                if (arrow != null)
                {
                    arrow.AttachmentInterface.transform.localEulerAngles = new Vector3(90, 0, 0);
                }
            }
            // The wrap runs after the type blocks and before the increment. Example: at 3, a
            // switch flip makes the value 4 at the end of the frame. On the next frame no type
            // block matches and this resets it to 1, which is then shown on the frame after.
            if (typenumber > 3)
            {
                typenumber = 1;
            }
            // Edge-triggered: the type advances only on the first frame the switch is past 45
            // degrees.
            if (typeSwitch.transform.localEulerAngles.x > 45f && typeSwitched == false)
            {
                typenumber++;
                typeSwitched = true;

            }
            if (typeSwitch.transform.localEulerAngles.x < 45f)
            {
                typeSwitched = false;
            }

            // The handoff happens only if the other hand already holds something. That hand's
            // current interaction is ended and replaced by slidingpiece.
            if (disablepiece.activeInHierarchy == true)
            {
                if (main.IsHeld == true)
                {
                    if (transferedcontrol == false)
                    {
                        FVRViveHand otherHand = main.m_hand.OtherHand;
                        if (otherHand.CurrentInteractable != null)
                        {
                            otherHand.m_currentInteractable.EndInteraction(otherHand);
                            otherHand.CurrentInteractable = slidingpiece;
                            slidingpiece.BeginInteraction(otherHand);
                            transferedcontrol = true;
                        }

                    }
                }
            }

            // A released piece moves toward fore's local position at speed units per second, and
            // grip rotation interpolation is switched back on.
            if (slidingpiece.IsHeld == false)
            {
                main.UseGripRotInterp = true;
                float step = speed * Time.deltaTime;
                slidingpiece.transform.localPosition = Vector3.MoveTowards(slidingpiece.transform.localPosition, fore.localPosition, step);
            }
            // Clamp to local Z 0..0.255. When a clamp triggers, it also zeroes any X or Y offset.
            if (slidingpiece.transform.localPosition.z < 0)
            {
                slidingpiece.transform.localPosition = new Vector3(0, 0, 0);
            }
            if (slidingpiece.transform.localPosition.z > 0.255f)
            {
                slidingpiece.transform.localPosition = new Vector3(0, 0, 0.255f);
            }
            // A draw below 0.2 with something mounted arms the shot. Power is linear in the draw:
            // with powerthreshod 5000 and z 0.1, power = 5000 * (0.155 / 0.255), about 3039.
            if (slidingpiece.transform.localPosition.z < 0.2f && mount.AttachmentsList.Count > 0)
            {
                isPulled = true;
                shoot = false;
                if (slidingpiece.IsHeld == true)
                {
                    power = powerthreshod * ((0.255f - slidingpiece.transform.localPosition.z) / 0.255f);
                }

            }

            if (mount.AttachmentsList.Count > 0)
            {
                arrow = mount.AttachmentsList[0];
            }
            // Near the front stop the shot fires only if the piece is released, the shot was armed
            // and a projectile is known. A released drawn piece therefore fires as it travels back
            // past 0.240.
            if (slidingpiece.transform.localPosition.z > 0.240f)
            {
                if (mount.AttachmentsList.Count > 0)
                {
                    shoot = true;
                    if (slidingpiece.IsHeld == false)
                    {
                        if (isPulled == true)
                        {
                            if (arrow != null)
                            {
                                if (shoot == true)
                                {
                                    // Force = (foretip - projectile position) * power, so it
                                    // points from the projectile toward foretip and grows with
                                    // their distance as well as with power. Afterwards all shot
                                    // state resets, so the next shot must be re-armed and repeat
                                    // the handoff.
                                    FistVR.SM.PlayCoreSoundDelayedOverrides(FVRPooledAudioType.Generic, audioshoot, transform.position, new Vector2(1f,1f), new Vector2(1f,1.5f), 0f);
                                    arrow.DetachFromMount();
                                    mount.DeRegisterAttachment(arrow);
                                    mount.EnableOnHover.SetActive(false);
                                    Rigidbody arrowRigid = arrow.gameObject.GetComponent<Rigidbody>();
                                    Vector3 arrowForward = arrowRigid.transform.position - foretip.position;
                                    arrowRigid.AddForceAtPosition(arrowForward * power * -1, foretip.transform.position);
                                    arrow = null;
                                    shoot = false;
                                    isPulled = false;
                                    power = 0;
                                    transferedcontrol = false;
                                }
                            }

                        }

                    }
                }
                // If the piece is held at the front, or the mount is empty, the armed state is
                // dropped so a forward push alone does not fire later.
                if (slidingpiece.IsHeld == true || mount.AttachmentsList.Count <= 0)
                {
                    isPulled = false;
                    shoot = false;

                }
            }
        }
    }
}
