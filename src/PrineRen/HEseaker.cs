/*
 * Detonates the linked arrow as soon as this trigger touches a collider on the AgentBody layer.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class HEseaker : MonoBehaviour
    {
        public MultipleUseArrow arrow;

        private void OnTriggerEnter(Collider other)
        {
            // The layer index is looked up by name on each contact; all other layers are ignored.
            if (other.gameObject.layer == LayerMask.NameToLayer("AgentBody"))
            {
                arrow.Explode();
            }
        }

        private void Update()
        {
        }
    }
}
