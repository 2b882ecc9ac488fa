/*
 * On entering the state, turns off vertical pelvis adjustment in the foot placer.
 */
using UnityEngine;

public class PelvisUnset : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<MecFootPlacer>().mAdjustPelvisVertically = false;
	}
}
