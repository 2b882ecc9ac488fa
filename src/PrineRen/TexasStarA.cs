using FistVR;
using OpenScripts2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace PrineRen
{
    public class TexasStarA : MonoBehaviour
    {
        public FVRFireArmAttachmentMount Mount;

        public GameObject Weight;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Mount.HasAttachmentsOnIt() == true)
            {
                Weight.SetActive(true);
            }

            if (Mount.HasAttachmentsOnIt() == false)
            {
                Weight.SetActive(false);
            }
        }
    }
}
