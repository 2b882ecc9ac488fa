/*
 * Swaps both renderers among four materials according to the bead's local X position, which acts
 * as a slider with steps around 0, 1, 2 and 3.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class ChangeLiveries : MonoBehaviour
    {
        public MeshRenderer rend;
        public MeshRenderer rend2;
        public GameObject bead;
        public Material m1;
        public Material m2;
        public Material m3;
        public Material m4;

        private void Start()
        {
            // Only rend is set here; rend2 gets its material on the first Update.
            rend.material = m1;
        }

        private void Update()
        {

            // The bands are below 0.5, 0.5 to 1.5, 1.5 to 2.5 and 2.5 to 3.5. At exactly 0.5, 1.5
            // or 2.5, or beyond 3.5, no branch matches and both renderers keep their last
            // material. Example: x = 1.7 gives m3.
            if (bead.transform.localPosition.x < 0.5f)
            {
                rend.material = m1;
                rend2.material = m1;
            }
            else if (bead.transform.localPosition.x > 0.5 && bead.transform.localPosition.x < 1.5f)
            {
                rend.material = m2;
                rend2.material = m2;
            }
            else if (bead.transform.localPosition.x > 1.5f && bead.transform.localPosition.x < 2.5f)
            {
                rend.material = m3;
                rend2.material = m3;
            }
            else if (bead.transform.localPosition.x > 2.5f && bead.transform.localPosition.x < 3.5f)
            {
                rend.material = m4;
                rend2.material = m4;
            }
        }
    }
}
