/*
 * Ties a magazine latch, the rot object, to a folding part and the gun's magazine. While a
 * magazine is loaded and rot's local y angle is below 30, a grabbing hand that holds nothing is
 * forced onto fold and begins interacting with it; leftGrab and rightGrab record whether that
 * happened. Within the same angle, the magazine is ejected on any frame where the left hand is not
 * grabbing, whatever the right hand does. With no magazine, rot is snapped back to zero.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class MagRotate : MonoBehaviour
    {
        public GameObject rot;
        public FVRFireArm gun;
        public FVRFoldingStockYAxis fold;

        public bool leftGrab;
        public bool rightGrab;

        private GameObject _player = null;


        private FVRViveHand leftHand = null;
        private FVRViveHand rightHand = null;
        void Awake()
        {



            // Done in Awake so that Start, which runs after all Awake calls, can resolve both
            // controllers from it.
            _player = FindObjectOfType<FVRPlayerBody>().gameObject;
        }

        // Use this for initialization
        void Start()
        {

            leftHand = _player.transform.Find("Controller (left)").GetComponent<FVRViveHand>();
            rightHand = _player.transform.Find("Controller (right)").GetComponent<FVRViveHand>();

        }
        void Update()
        {

            if (gun.Magazine)
            {

               // This if has no braces, so it guards only the nested angle check below it.
               if (rightHand.Input.IsGrabbing)
                    if (rot.transform.localEulerAngles.y < 30f)
                    { 
                       
                        if (rightHand.CurrentInteractable != null)
                        {
                              rightGrab = false;
                        }
                        
                        else
                        {
                            rightHand.ForceSetInteractable(fold);
                            fold.BeginInteraction(rightHand); 
                            rightGrab = true;
                        }
                    }

                // Example: at a y angle of 10 with only the right hand grabbing, the right hand is
                // forced onto fold, this test then fails, and a later branch ejects the magazine.
                if (leftHand.Input.IsGrabbing && rot.transform.localEulerAngles.y < 30f)
                {

                    if (leftHand.CurrentInteractable != null)
                    {
                        leftGrab = false;
                    }

                    else
                    {
                        leftHand.ForceSetInteractable(fold);
                        fold.BeginInteraction(leftHand);
                        leftGrab = true;
                    }
                }
                else if (!rightHand.Input.IsGrabbing && rot.transform.localEulerAngles.y < 30f)
                { 
                    gun.EjectMag();
                }
                else if (!leftHand.Input.IsGrabbing && rot.transform.localEulerAngles.y < 30f)
                {
                    gun.EjectMag();
                }
            }
            else if (!gun.Magazine)
            { 
                // Reset every frame while empty, so the next magazine starts from zero rotation.
                rot.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

    }
}
