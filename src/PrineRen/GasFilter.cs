/*
 * A suppressor-type attachment used as a mask filter. While INTERF is active and enabled, it adds
 * up time and marks a mask as equipped. Once the whole elapsed minutes reach minutesleft, it
 * detaches itself and becomes a free, falling rigidbody, and the mask flag is cleared; taking it
 * off the mask clears the flag too.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Logging;
using FistVR;

namespace PrineRen
{
    public class GasFilter : Suppressor
    {
        public SuppressorInterface INTERF;
        /// <summary>
        /// Counts seconds only while the interface is active, so time spent off the mount is not
        /// used up.
        /// </summary>
        public float timerG = 0;
        public bool isUsed = false;
        public float minutesleft = 5f;
        public Rigidbody RB;
        private bool isEquipped = false;


        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {


            if (INTERF.isActiveAndEnabled == true)
            {
                if (!isUsed)
                {
                    timerG += Time.deltaTime;
                    // Truncated to whole minutes: 299 seconds gives 4 and 300 gives 5, so the
                    // default of 5 expires at 300 seconds.
                    float minutes = ((int)timerG / 60);
                    if (minutes >= minutesleft)
                    {
                        DetachFromMount();
                        isUsed = true;
                    }
                    ToxicGasFramework.PlayerBlindness._isAMaskEquipped = true;
                    isEquipped = true;
                    
                    
                }

                // This also runs in the frame where isUsed was just set, so the mask flag is
                // cleared immediately after detaching.
                if (isUsed)
                {
                    DetachFromMount();
                    ToxicGasFramework.PlayerBlindness._isAMaskEquipped = false;
                    RB.isKinematic = false;
                    RB.useGravity = true;

                }
            }
            else if (isEquipped)
            {
                // Taken off the mask: only the filter that set the flag clears it.
                ToxicGasFramework.PlayerBlindness._isAMaskEquipped = false;
                isEquipped = false;
            }

        }
    }
}
