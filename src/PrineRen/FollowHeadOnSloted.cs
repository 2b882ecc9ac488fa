/*
 * Picks between two models for a physical object: movingGEO while the object sits in a player
 * quickbelt slot, and staticGEO in any other slot or when unslotted.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class FollowHeadOnSloted : MonoBehaviour
    {
        public FVRPhysicalObject mainObj;
        public GameObject staticGEO;
        public GameObject movingGEO;

        private void Start()
        {
        }

        private void Update()
        {
            // The null check reads the m_quickbeltSlot field; IsPlayer is then read through the
            // QuickbeltSlot property.
            if (mainObj.m_quickbeltSlot != null)
            {
                if (mainObj.QuickbeltSlot.IsPlayer)
                {
                    staticGEO.SetActive(false);
                    movingGEO.SetActive(true);
                }
                else
                {
                    staticGEO.SetActive(true);
                    movingGEO.SetActive(false);
                }
            }
            else if (mainObj.m_quickbeltSlot == null)
            {
                staticGEO.SetActive(true);
                movingGEO.SetActive(false);
            }
        }
    }
}
