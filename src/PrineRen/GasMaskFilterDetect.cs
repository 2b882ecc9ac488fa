/*
 * Shows the GM and Breath objects only while Phy sits in a quickbelt slot and Detect is inactive;
 * in every other case both are hidden. The check runs every frame, so the objects track slot
 * changes at once.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Logging;
using FistVR;

namespace PrineRen
{
    public class GasMaskFilterDetect : MonoBehaviour
    {
        /// <summary>
        /// A plain GameObject field; inside this class it hides the game's GM type name.
        /// </summary>
        public GameObject GM;
        public GameObject Detect;
        public GameObject Breath;
        public FVRPhysicalObject Phy;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            if (Phy.m_quickbeltSlot != null)
            {
                // While the item is worn, an active Detect turns both objects off.
                if (Detect.activeInHierarchy == true)
                {
                    GM.SetActive(false);
                    Breath.SetActive(false);
                }

                else if (Detect.activeInHierarchy == false)
                {
                    GM.SetActive(true);
                    Breath.SetActive(true);
                }

            }

            else if (Phy.m_quickbeltSlot == null)
            {
                GM.SetActive(false);
                Breath.SetActive(false);
            }
        }
    }
}
