/*
 * Ear protection as an attachment. It is active while it sits in a quickbelt slot itself, or while
 * it is mounted on an object that sits in one. Denoise holds the shared behaviour: it shows the
 * model, checks the switch, sets volume and ramps the filter. Firearm shots drop the low-pass
 * cutoff to alfMin and sosig weapon shots to alfHalfMin. When neither condition holds, the model
 * is hidden and AudioListener.volume returns to soundvolumeNorm.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class TacEarPro2 : MonoBehaviour
    {
        public GameObject powerswitch;
        public FVRFireArmAttachment mainOBJ;
        public AudioLowPassFilter alf;
        public GameObject on;
        public GameObject off;
        public GameObject whole;
        public float alfMax = 10000;
        public float alfMin = 200;
        public float alfHalfMin = 400;
        public float alfIncRate = 10;
        public float soundvolumeNorm = 1;
        public float soundvolumeInc = 1.5f;


        /// <summary>
        /// The handlers only drop the cutoff; recovery happens in Denoise.
        /// </summary>
        private void OnShotFired(FistVR.FVRFireArm firearm)
        {
            alf.cutoffFrequency = alfMin;
        }

        private void OnSosigGunFired(FistVR.SosigWeapon sosigWeapon)
        {
            alf.cutoffFrequency = alfHalfMin;
        }

        private void Awake()
        {
            FistVR.GM.CurrentSceneSettings.ShotFiredEvent += new FVRSceneSettings.ShotFired(this.OnShotFired);
            FistVR.GM.CurrentSceneSettings.SosiggunFiredEvent += new FVRSceneSettings.SosiggunFired(this.OnSosigGunFired);
        }

        /// <summary>
        /// If both the mount check and the slot check pass in one frame, Denoise runs twice, and
        /// the cutoff rises by twice alfIncRate before the cap.
        /// </summary>
        void Denoise()
        {
            whole.SetActive(true);
            if (powerswitch.transform.localEulerAngles.x >= 45f)
            {
                on.SetActive(true);
                off.SetActive(false);
                AudioListener.volume = soundvolumeInc;
                // The step is skipped only when the cutoff equals alfMax exactly. Any overshoot
                // from the last step is clamped back to alfMax.
                if (alf.cutoffFrequency != alfMax)
                {
                    alf.cutoffFrequency += alfIncRate;
                }
                if (alf.cutoffFrequency > alfMax)
                {
                    alf.cutoffFrequency = alfMax;
                }


            }
            // Below 45 degrees, volume returns to normal and the cutoff is left as it is.
            if (powerswitch.transform.localEulerAngles.x < 45f)
            {
                on.SetActive(false);
                off.SetActive(true);
                AudioListener.volume = soundvolumeNorm;
            }
        }


        private void Update()
        {
            // When mounted, it is active only if the object carrying the mount is in a quickbelt
            // slot. Otherwise it is hidden at normal volume.
            if (mainOBJ.curMount != null)
            {
                if (mainOBJ.curMount.MyObject.m_quickbeltSlot != null)
                {
                    Denoise();
                }
                else
                {
                    whole.SetActive(false);
                    AudioListener.volume = soundvolumeNorm;
                }
            }
            // A directly slotted attachment runs Denoise regardless of mounting. Because this
            // comes after the mount branch, it overrides a hide done there in the same frame.
            if (mainOBJ.m_quickbeltSlot != null)
            {
                Denoise();
            }
            // Neither mounted nor slotted: hidden, with normal volume.
            if ((mainOBJ.m_quickbeltSlot == null) && (mainOBJ.curMount == null))
            {
                whole.SetActive(false);
                AudioListener.volume = soundvolumeNorm;

            }
        }

        void OnDestroy()
        {
            FistVR.GM.CurrentSceneSettings.ShotFiredEvent -= new FVRSceneSettings.ShotFired(this.OnShotFired);
            FistVR.GM.CurrentSceneSettings.SosiggunFiredEvent -= new FVRSceneSettings.SosiggunFired(this.OnSosigGunFired);
            // The global volume is reset so it does not stay boosted after this object is gone.
            AudioListener.volume = soundvolumeNorm;
        }



    }
}
