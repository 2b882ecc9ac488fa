/*
 * A steel target piece that drops off its mount when hit. Damage detaches Attach on qualifying
 * hits while interf is active. Update keeps Phys active only while interf is active and enabled.
 */
using FistVR;
using OpenScripts2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PrineRen
{
    public class TexasStarB : ReactiveSteelTarget
    {
        public FVRFireArmAttachmentInterface interf;
        public FVRFireArmAttachment Attach;
        public GameObject Phys;
        public Damage dam;

        public void Damage(Damage dam)
        {

            // Any other damage class is ignored entirely and plays no sound.
            if (dam.Class == FistVR.Damage.DamageClass.Projectile || dam.Class == FistVR.Damage.DamageClass.Explosive || dam.Class == FistVR.Damage.DamageClass.Melee)
            {
                if (interf.isActiveAndEnabled)
                {
                    Attach.DetachFromMount();
                    Debug.Log("I'm hit!");
                }
                // The hit sound plays even when interf is inactive and nothing is detached.
                PlayHitSound(1.0f);
            }
        }
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            // Reads the serialized dam field, not the parameter of Damage. While its total stays
            // above 1, a detach is requested every frame.
            if (dam.Dam_TotalKinetic > 1)
            {
                Attach.DetachFromMount();
            }

            if (interf.isActiveAndEnabled)
            {
                Phys.SetActive(true);
            }
            else if (interf.isActiveAndEnabled == false)
            {
                Phys.SetActive(false);
            }
        }
    }
}
