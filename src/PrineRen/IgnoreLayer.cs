/*
 * Uses center's local position as the rigidbody's center of mass and reapplies it every frame, so
 * moving center moves the balance point.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class IgnoreLayer : MonoBehaviour
    {
        public Rigidbody rigid;
        public Transform center;

        private void Start()
        {
        }

        private void Update()
        {
            rigid.centerOfMass = center.localPosition;
        }
    }
}
