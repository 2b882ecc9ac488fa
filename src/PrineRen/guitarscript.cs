/*
 * Drives the song's pause state and volume from the reset object's x rotation, and snaps reset
 * back to zero when any collider enters this object's trigger. Below 25 degrees the song is
 * unpaused; at 25 or above it is paused, and reset is clamped to 25. Reset therefore acts as a
 * pause lever, and a slap resumes play on the next frame. The volume is 1 minus 0.04 times
 * resetvolume's x angle, so 0 degrees gives full volume and 25 gives silence.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Logging;
namespace PrineRen
{
    public class guitarscript : MonoBehaviour
    {
        public GameObject reset;
        public AudioSource song;
        public GameObject resetvolume;
        bool slaponce;
        // Use this for initialization
        void Start()
        {

        }

        void OnTriggerEnter(Collider other)
        {
            // Only a flag is set here; the rotation reset happens in Update, after that frame's
            // play and pause checks.
            slaponce = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (reset.transform.localEulerAngles.x > 15)
            {
                resetvolume.SetActive(true);
                if (resetvolume.transform.localEulerAngles.x > 25)
                {
                    resetvolume.transform.localEulerAngles = new Vector3(25, 0, 0);
                    resetvolume.SetActive(false);
                }
            }


            if (reset.transform.localEulerAngles.x < 15)
            {
                resetvolume.SetActive(false);
                resetvolume.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            // Below 25 unpauses and 25 or above pauses, so every angle falls into exactly one of
            // the two states.
            if (reset.transform.localEulerAngles.x < 25)
            {
                song.UnPause();
            }

            if (reset.transform.localEulerAngles.x > 25)
            {
                // Clamps the lever at 25; because angles read 0 to 360, any negative tilt reads
                // large and is clamped here as well.
                reset.transform.localEulerAngles = new Vector3(25, 0, 0);
            }
            if (reset.transform.localEulerAngles.x >= 25)
            {
                

                song.Pause();

                

                

            }

            // Example: an x angle of 10 gives 1 - 0.4 = 0.6 volume.
            song.volume = (1 - resetvolume.transform.localEulerAngles.x * 0.04f);


            if (slaponce == true)
            {
                // Zeroing reset means the next frame's below-25 check unpauses the song.
                reset.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                slaponce = false;
            }
        }
    }
}
