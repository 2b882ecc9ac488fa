/*
 * Watches rot's local x angle. Crossing above 45 stops the song, and dropping below 45 cues it
 * from the start, paused. The isUnder45 flag makes each crossing act only once rather than every
 * frame.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Logging;
namespace PrineRen
{
    public class guitarreset : MonoBehaviour
    {

        public AudioSource song;
        public GameObject rot;
        bool isUnder45 = false;

        // Use this for initialization
        void Start()
        {

        }
        void over45()
        {
            if (isUnder45 == true)
            {
                song.Stop();
            }
            isUnder45 = false;
        }

        void under45()
        {
            if (isUnder45 == false)
            {
                // Play followed at once by Pause leaves the clip at its start but silent, ready to
                // be resumed by UnPause.
                song.Play();
                song.Pause();
            }
            isUnder45 = true;
        }

        // Update is called once per frame
        void Update()
        {
            // localEulerAngles reads 0 to 360, so a small negative tilt reads near 360 and counts
            // as over 45.
            if (rot.transform.localEulerAngles.x > 45)
            {
                over45();
            }
            if (rot.transform.localEulerAngles.x < 45)
            {
                under45();
            }
        }
    }
}
