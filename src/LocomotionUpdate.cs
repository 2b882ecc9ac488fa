/*
 * Walking-state animator behaviour that turns on foot planting on entry. Each frame it times
 * per-foot ray extensions to the gait cycle and scales the transition time by the "speed"
 * parameter.
 */
using UnityEngine;

public class LocomotionUpdate : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		animator.GetComponent<MecFootPlacer>().EnablePlant(AvatarIKGoal.LeftFoot, 2.0f);
		animator.GetComponent<MecFootPlacer>().EnablePlant(AvatarIKGoal.RightFoot, 2.0f);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		float speed = animator.GetFloat("speed");
		// Keeps only the fractional part so looping cycles wrap, e.g. 2.3 becomes 0.3.
		float time = animatorStateInfo.normalizedTime - Mathf.Floor(animatorStateInfo.normalizedTime);

		// The window for each foot shrinks with speed: 0.5 of the cycle at speed 0, 0.25 at speed
		// 1.
		float timeErr = 0.5f - 0.25f * speed;

		FootPlacementData[] dataList = animator.GetComponents<FootPlacementData>();
		FootPlacementData fpData = null;

		for (int i = 0; i < dataList.Length; ++i)
		{
			switch (dataList[i].mFootID)
			{
				case FootPlacementData.LimbID.LEFT_FOOT:
					fpData = dataList[i];

					// The left foot gets the long check in the second half of the cycle, the right
					// foot at its start; otherwise the check is shortened by 0.2.
					if (time > 0.5f && time < (0.5f + timeErr))
						fpData.mExtraRayDistanceCheck = 0.7f;
					else
						fpData.mExtraRayDistanceCheck = -0.2f;
					break;

				case FootPlacementData.LimbID.RIGHT_FOOT:
					fpData = dataList[i];

					if (time < timeErr)
						fpData.mExtraRayDistanceCheck = 0.7f;
					else
						fpData.mExtraRayDistanceCheck = -0.2f;
					break;

				case FootPlacementData.LimbID.LEFT_HAND:
					fpData = dataList[i];
					break;

				case FootPlacementData.LimbID.RIGHT_HAND:
					fpData = dataList[i];
					break;
			}

			// Applied to hands too: 0.15 at speed 0, falling to 0.05 at speed 1.
			fpData.mTransitionTime = 0.15f - 0.1f * speed;
		}
	}
}
