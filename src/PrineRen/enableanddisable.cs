/*
 * Keeps enable as the inverse of disable: enable is active exactly when disable is inactive in the
 * hierarchy, including when disable is hidden through an inactive parent.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class enableanddisable : MonoBehaviour
    {
        public GameObject enable;
        public GameObject disable;

        private void Start()
        {
        }

        private void Update()
        {
            if (disable.activeInHierarchy)
            {
                enable.SetActive(false);
            }
            else
            {
                enable.SetActive(true);
            }
        }
    }
}
