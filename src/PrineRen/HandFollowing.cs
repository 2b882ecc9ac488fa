/*
 * Moves two hand model transforms so they follow the player's left and right hands each frame, and
 * sets two Animator bools to choose a pose. With nothing held, a model sits on the movement
 * manager's hand with both bools false. When holding an object that has a PoseOverride_Touch, the
 * model snaps to that transform with the Gun bool true. When holding one without an override, it
 * sits at the object's position, keeps the hand's rotation, and has the Mag bool true. Start
 * locates the controllers by child name under the player body, and Update applies the result
 * through HandFollow.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    class HandFollowing : MonoBehaviour
    {
        /// <summary>
        /// These must match bool parameter names in the Animator under each hand model; per pose,
        /// at most one of the two is true.
        /// </summary>
        public string handAnimaControName_Gun;
        public string handAnimaControName_Mag;
        GameObject _player;

        GameObject _POLeft;
        GameObject _PORight;

        FVRViveHand leftHand;
        FVRViveHand rightHand;

        public Transform _ZuoShouWeiZhi;
        public Transform _YouShouWeiZhi;
        // Start is called before the first frame update
        void Start()
        {
            _player = FindObjectOfType<FVRPlayerBody>().gameObject;

            // Requires the player body to have children named exactly "Controller (left)" and
            // "Controller (right)".
            leftHand = _player.transform.Find("Controller (left)").GetComponent<FVRViveHand>();
            rightHand = _player.transform.Find("Controller (right)").GetComponent<FVRViveHand>();
        }

        // Update is called once per frame
        void Update()
        {
            HandFollow();
            

            
           
        }

        void HandFollow()
        {
            if (leftHand.CurrentInteractable != null)
            {
                // PoseOverride_Touch is the item's authored grip point; following it keeps the
                // model aligned with the item as held.
                if(leftHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch != null){

                    

                        _ZuoShouWeiZhi.position = leftHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch.position;
                        _ZuoShouWeiZhi.rotation = leftHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch.rotation;
                        // Both bools are written every frame, so switching between items always
                        // clears the previous pose.
                        _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, false);
                        _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, true);

                    

                }
                else if (leftHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch == null){

                        // Position comes from the item but rotation from the real hand, so the
                        // model stays on the item while keeping the controller's orientation.
                        _ZuoShouWeiZhi.position = leftHand.CurrentInteractable.gameObject.transform.position;
                        _ZuoShouWeiZhi.rotation = GM.CurrentMovementManager.LeftHand.rotation;
                        _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, true);
                        _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, false);
                    
                  

                }
            }
            else if (leftHand.CurrentInteractable == null)
            {
                _ZuoShouWeiZhi.position = GM.CurrentMovementManager.LeftHand.position;
                _ZuoShouWeiZhi.rotation = GM.CurrentMovementManager.LeftHand.rotation;
                _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, false);
                _ZuoShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, false);
            }

            

            // The right hand tests the empty case first and the left hand tests it last, but the
            // resulting poses are the same.
            if (rightHand.CurrentInteractable == null)
            {
                _YouShouWeiZhi.position = GM.CurrentMovementManager.RightHand.position;
                _YouShouWeiZhi.rotation = GM.CurrentMovementManager.RightHand.rotation;
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, false);
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, false);
            }
            else if (rightHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch != null)
			{

                  _YouShouWeiZhi.position = rightHand.CurrentInteractable.gameObject.GetComponent<FVRInteractiveObject>().PoseOverride_Touch.position;
                  _YouShouWeiZhi.rotation = rightHand.CurrentInteractable.gameObject.GetComponent<FVRInteractiveObject>().PoseOverride_Touch.rotation;
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, false);
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, true);
               
            }
			else if (rightHand.CurrentInteractable.GetComponent<FVRInteractiveObject>().PoseOverride_Touch == null)
			{

                 _YouShouWeiZhi.position = rightHand.CurrentInteractable.gameObject.transform.position;
                 _YouShouWeiZhi.rotation = GM.CurrentMovementManager.RightHand.rotation;
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Mag, true);
                _YouShouWeiZhi.GetComponentInChildren<Animator>().SetBool(handAnimaControName_Gun, false);
               
            }


        }
    }

}
