/*
 * On entering the state, turns on vertical pelvis adjustment in the foot placer.
 */
using UnityEngine;

public class PelvisSet : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<MecFootPlacer>().mAdjustPelvisVertically = true;
	}
}
