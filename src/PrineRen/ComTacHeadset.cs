/*
 * Headset that acts on global game audio while its trigger overlaps a collider named
 * HeadsetSensor, and shows its model during that time. With powerswitch at 45 degrees or more, it
 * raises AudioListener.volume to soundvolumeInc and opens a low-pass filter toward alfMax a step
 * per frame. Any firearm shot in the scene drops the cutoff to alfMin, so filtered audio is dulled
 * after each shot and then recovers. When switched off, taken off or destroyed, volume returns to
 * soundvolumeNorm.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class ComTacHeadset : MonoBehaviour
    {
        public FistVR.AudioEvent[] ade;
        public GameObject powerswitch;
        public float limit;
        public AudioLowPassFilter alf;
        public GameObject on;
        public GameObject off;
        public GameObject whole;
        private AudioSource[] ac;
        private AudioClip[] aclip;
        public float rmsVal;
        public float dbVal;
        private const int QSamples = 1024;
        private const float RefValue = 0.1f;
        private float[] _samples;
        public float alfMax = 10000;
        public float alfMin = 100;
        public float alfIncRate = 100;

        public float soundvolumeNorm = 1;
        public float soundvolumeInc = 1.75f;
        private bool isHeaded = false;

        /// <summary>
        /// Scene-wide shot callback, added in Awake and removed in OnDestroy.
        /// </summary>
        private void OnShotFired(FistVR.FVRFireArm firearm)
        {
            alf.cutoffFrequency = alfMin;
        }

        private void Awake()
        {
            // OnDestroy removes this same handler, so the scene event stops calling into this
            // object once it is gone.
            FistVR.GM.CurrentSceneSettings.ShotFiredEvent += new FVRSceneSettings.ShotFired(this.OnShotFired);

        }

        private void Start()
        {
            _samples = new float[QSamples];
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only an object named exactly HeadsetSensor counts; all other colliders are ignored.
            if ((other.gameObject.name == "HeadsetSensor"))
            {
                isHeaded = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if ((other.gameObject.name == "HeadsetSensor"))
            {
                isHeaded = false;
            }
        }

        private void Update()
        {
            ac = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
            if (isHeaded == true)
            {
                whole.SetActive(true);
                if (powerswitch.transform.localEulerAngles.x >= 45f)
                {
                    on.SetActive(true);
                    off.SetActive(false);
                    AudioListener.volume = soundvolumeInc;
                    // Recovery ramp: the cutoff rises by alfIncRate per frame and is capped at
                    // alfMax. Example: after a shot, going from 100 to 10000 at rate 100 takes 99
                    // frames. Because the ramp is per frame, the recovery time depends on the
                    // frame rate.
                    if (alf.cutoffFrequency != alfMax)
                    {
                        alf.cutoffFrequency += alfIncRate;
                    }
                    if (alf.cutoffFrequency > alfMax)
                    {
                        alf.cutoffFrequency = alfMax;
                    }


                }
                // When switched off, the cutoff stays wherever it is; it only ramps while the
                // switch is on.
                if (powerswitch.transform.localEulerAngles.x < 45f)
                {
                    on.SetActive(false);
                    off.SetActive(true);
                    AudioListener.volume = soundvolumeNorm;
                }
            }
            // When not worn, the model is hidden and volume restored, whatever the switch
            // position.
            if (isHeaded == false)
            {
                whole.SetActive(false);
                AudioListener.volume = soundvolumeNorm;

            }

        }

        void OnDestroy()
        {
            FistVR.GM.CurrentSceneSettings.ShotFiredEvent -= new FVRSceneSettings.ShotFired(this.OnShotFired);
            // AudioListener.volume is global, so it is reset here rather than left boosted.
            AudioListener.volume = soundvolumeNorm;
        }
    }
}
