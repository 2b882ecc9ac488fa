/*
 * Idle-state animator behaviour that turns off foot planting on entry. It then lengthens the
 * ground ray check of the first two foot-placement components once the state is a quarter through.
 */
using UnityEngine;

public class IdleUpdate : StateMachineBehaviour
{
	float mIdleRayCast = 0.5f;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		animator.GetComponent<MecFootPlacer>().DisablePlant(AvatarIKGoal.LeftFoot, 2.0f);
		animator.GetComponent<MecFootPlacer>().DisablePlant(AvatarIKGoal.RightFoot, 2.0f);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FootPlacementData[] dataList = animator.GetComponents<FootPlacementData>();

		// Takes the first two components by position, whatever limb they belong to, so at least
		// two must exist on the animator.
		FootPlacementData l1Component = dataList[0];
		FootPlacementData l2Component = dataList[1];

		if (l1Component != null)
		{
			// normalizedTime is not wrapped here, so after the first loop of a looping idle it
			// stays above 0.25.
			if (stateInfo.normalizedTime > 0.25f)
				l1Component.mExtraRayDistanceCheck = mIdleRayCast;
			else
				l1Component.mExtraRayDistanceCheck = 0.0f;
		}
		if (l2Component != null)
		{
			if (stateInfo.normalizedTime > 0.25f)
				l2Component.mExtraRayDistanceCheck = mIdleRayCast;
			else
				l2Component.mExtraRayDistanceCheck = 0.0f;
		}
	}
}
