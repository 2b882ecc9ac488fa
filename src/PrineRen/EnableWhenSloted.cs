/*
 * Shows objectToEnable only while mainObj sits in a quickbelt slot, and hides it otherwise.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class EnableWhenSloted : MonoBehaviour
    {
        public GameObject objectToEnable;
        public FVRPhysicalObject mainObj;
        public Transform MT;

        private void Start()
        {
        }

        private void Update()
        {
            // In a player slot, the object is snapped every frame to MT's world position and
            // rotation. In any other slot, it is reset to its parent's local origin with no
            // rotation.
            if (mainObj.m_quickbeltSlot != null)
            {
                if (mainObj.m_quickbeltSlot.IsPlayer)
                {
                    objectToEnable.transform.position = MT.position;
                    objectToEnable.transform.eulerAngles = MT.eulerAngles;
                }
                else if (!mainObj.m_quickbeltSlot.IsPlayer)
                {
                    objectToEnable.transform.localPosition = new Vector3(0, 0, 0);
                    objectToEnable.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                objectToEnable.SetActive(true);
            }
            else if (mainObj.m_quickbeltSlot == null)
            {
                // Hidden whenever mainObj leaves its slot.
                objectToEnable.SetActive(false);
            }
        }
    }
}
