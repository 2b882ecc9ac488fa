/*
 * Exercises the camera, face, foot placement, wandering, rotation and scene-button scripts. The
 * animator state tests call OnStateEnter and OnStateUpdate directly with an AnimatorStateInfo
 * built from a single time value, rather than running frames; the others build components with
 * Make and advance time with Run. Foot placement checks depend on the order in which Avatar adds
 * FootPlacementData components, because Checks reads them back in that order.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class SceneScriptTests : Scene
{
    [Fact]
    public void CameraLooksAtItsTargetAndClosesPartOfTheGap()
    {
        CameraController cam = Make<CameraController>(c =>
        {
            c.gameObject.AddComponent<Camera>();
            c.transform.position = new Vector3(10f, 0f, 0f);
            c.mTarget = Go("target");
            c.mDistance = new Vector3(0f, 2f, -5f);
        });
        // With the target at the origin, the goal is (0, 2, -5). From (10, 0, 0) the gap is (-10,
        // 2, -5), and one 0.02 s step closes a tenth of it, giving (9, 0.2, -0.5). A forward of
        // exactly -1 on x means the camera aimed from its old position, before moving.
        Run(1, 0.02f);
        Assert.Equal(-1f, cam.transform.forward.x, 4);
        Assert.Equal(9f, cam.transform.position.x, 4);
        Assert.Equal(0.2f, cam.transform.position.y, 4);
        Assert.Equal(-0.5f, cam.transform.position.z, 4);
    }

    [Fact]
    public void FaceLayerIsFullWhileTheMouseIsHeldAndEasesOutAfter()
    {
        FaceUpdate face = Make<FaceUpdate>(f => { f.gameObject.AddComponent<Animator>(); f.delayWeight = 0.1f; });
        Animator anim = face.GetComponent<Animator>();
        Input.SetMouseButton(0, true);
        Run();
        Assert.Equal(1f, anim.GetLayerWeight(1));
        Input.SetMouseButton(0, false);
        Run(2);
        // 0.81 is 1 × 0.9 × 0.9: each of the two frames after release leaves 0.9 of the weight,
        // which matches a delayWeight of 0.1.
        Assert.Equal(0.81f, anim.GetLayerWeight(1), 5);
    }

    /// <summary>
    /// Builds an animator with the foot placer and one FootPlacementData per limb, in the order
    /// given; Checks returns their ray checks in that same order.
    /// </summary>
    static Animator Avatar(params FootPlacementData.LimbID[] limbs)
    {
        Animator anim = Go("avatar").AddComponent<Animator>();
        anim.gameObject.AddComponent<MecFootPlacer>();
        foreach (FootPlacementData.LimbID limb in limbs) anim.gameObject.AddComponent<FootPlacementData>().mFootID = limb;
        return anim;
    }

    static float[] Checks(Animator anim)
    {
        return System.Array.ConvertAll(anim.GetComponents<FootPlacementData>(), f => f.mExtraRayDistanceCheck);
    }

    [Fact]
    public void IdleStopsPlantingAndLengthensTheFirstTwoRaysAfterAQuarter()
    {
        // The first component is a hand, not a foot, yet the test expects it changed while the
        // third, a foot, keeps its value, so position in the list decides rather than limb.
        Animator anim = Avatar(FootPlacementData.LimbID.RIGHT_HAND, FootPlacementData.LimbID.LEFT_FOOT, FootPlacementData.LimbID.RIGHT_FOOT);
        MecFootPlacer placer = anim.GetComponent<MecFootPlacer>();
        placer.EnablePlant(AvatarIKGoal.LeftFoot, 1f);
        placer.EnablePlant(AvatarIKGoal.RightFoot, 1f);
        var idle = new IdleUpdate();
        idle.OnStateEnter(anim, new AnimatorStateInfo(0f), 0);
        Assert.False(placer.IsPlantEnabled(AvatarIKGoal.LeftFoot) || placer.IsPlantEnabled(AvatarIKGoal.RightFoot));
        // The third entry is set to 9 to show the updates leave it untouched.
        anim.GetComponents<FootPlacementData>()[2].mExtraRayDistanceCheck = 9f;
        // At 0.3 the first two rays lengthen to 0.5; at 0.2 they drop back to 0.
        idle.OnStateUpdate(anim, new AnimatorStateInfo(0.3f), 0);
        Assert.Equal(new[] { 0.5f, 0.5f, 9f }, Checks(anim));
        idle.OnStateUpdate(anim, new AnimatorStateInfo(0.2f), 0);
        Assert.Equal(new[] { 0f, 0f, 9f }, Checks(anim));
    }

    [Fact]
    public void LocomotionPlantsAndTimesEachFootsRayToTheCycle()
    {
        Animator anim = Avatar(FootPlacementData.LimbID.LEFT_FOOT, FootPlacementData.LimbID.RIGHT_FOOT, FootPlacementData.LimbID.LEFT_HAND);
        var walk = new LocomotionUpdate();
        walk.OnStateEnter(anim, new AnimatorStateInfo(0f), 0);
        Assert.True(anim.GetComponent<MecFootPlacer>().IsPlantEnabled(AvatarIKGoal.RightFoot));
        anim.SetFloat("speed", 1f);
        // With speed 1, a time of 2.6 lengthens the left foot's ray to 0.7 while the right stays
        // at -0.2, and at 0.8 both sit at -0.2. With speed 0 and a time of 0.4, the right foot
        // gets 0.7. The hand in third place stays at 0 throughout.
        walk.OnStateUpdate(anim, new AnimatorStateInfo(2.6f), 0);
        Assert.Equal(new[] { 0.7f, -0.2f, 0f }, Checks(anim));
        walk.OnStateUpdate(anim, new AnimatorStateInfo(0.8f), 0);
        Assert.Equal(new[] { -0.2f, -0.2f, 0f }, Checks(anim));
        anim.SetFloat("speed", 0f);
        walk.OnStateUpdate(anim, new AnimatorStateInfo(0.4f), 0);
        Assert.Equal(new[] { -0.2f, 0.7f, 0f }, Checks(anim));
        Assert.All(anim.GetComponents<FootPlacementData>(), f => Assert.Equal(0.15f, f.mTransitionTime));
    }

    [Fact]
    public void PelvisStatesTurnTheVerticalAdjustmentOnAndOff()
    {
        Animator anim = Avatar();
        // Entering PelvisSet turns on the placer's vertical pelvis adjustment, and PelvisUnset
        // turns it off again.
        new PelvisSet().OnStateEnter(anim, new AnimatorStateInfo(0f), 0);
        Assert.True(anim.GetComponent<MecFootPlacer>().mAdjustPelvisVertically);
        new PelvisUnset().OnStateEnter(anim, new AnimatorStateInfo(0f), 0);
        Assert.False(anim.GetComponent<MecFootPlacer>().mAdjustPelvisVertically);
    }

    [Fact]
    public void RagdollMarkerIsFoundByType()
    {
        RagdollAdd marker = Go("ragdoll").AddComponent<RagdollAdd>();
        Run();
        Assert.Same(marker, marker.GetComponent<RagdollAdd>());
    }

    [Fact]
    public void WandererPicksPointsOnTheNavMeshNearTheCentreAgainAndAgain()
    {
        RandomMovement wander = Make<RandomMovement>(r =>
        {
            r.gameObject.AddComponent<NavMeshAgent>();
            // agent starts out as another object's agent; after the first frame the test expects
            // it to be the wanderer's own.
            r.agent = Go("other").AddComponent<NavMeshAgent>();
            r.range = 1f;
            r.centrePoint = Go("centre", null, 10f, 0f, 0f).transform;
        });
        Run();
        Assert.Same(wander.GetComponent<NavMeshAgent>(), wander.agent);
        Vector3 first = wander.agent.destination;
        Assert.Equal(0f, first.y);
        // The first destination lies on the ground plane within the range of 1 around the centre
        // at (10, 0, 0).
        Assert.True(Vector3.Distance(first, wander.centrePoint.position) <= 1f);
        Run(300);
        Assert.NotEqual(first, wander.agent.destination);
        // With the centre lifted to y 10, the test expects the agent to end with no remaining
        // distance after 300 frames.
        wander.centrePoint.position = new Vector3(0f, 10f, 0f);
        Run(300);
        Assert.Equal(0f, wander.agent.remainingDistance);
    }

    [Fact]
    public void RotateTurnsEachPhysicsStepAboutTheEnabledAxes()
    {
        Rotate spin = Make<Rotate>(r => r.Speed = 10f);
        Run(3);
        // Thirty degrees after three frames at speed 10 is 10 degrees per step.
        Assert.Equal(30f, spin.transform.localEulerAngles.z, 3);
        spin.Forward = false;
        spin.Up = spin.Right = true;
        Run();
        // The expected forward applies the earlier 30 degrees about z, then 10 about up and 10
        // about right, in that order of products.
        Vector3 expected = Quaternion.AngleAxis(30f, Vector3.forward) * Quaternion.AngleAxis(10f, Vector3.up) * Quaternion.AngleAxis(10f, Vector3.right) * Vector3.forward;
        Assert.Equal(0f, Vector3.Distance(expected, spin.transform.forward), 4);
    }

    [Fact]
    public void SceneButtonsStepThroughTheScenesAndSkipSceneZero()
    {
        Make<SceneLoader>(s => { });
        Application.levelCount = 3;
        Application.loadedLevel = 2;
        // With three levels and level 2 loaded, Next wraps to 1 instead of 0, and from 1 Back
        // wraps to 2, so scene 0 is never reached.
        foreach (var (button, scene) in new[] { ("Next", 1), ("Next", 2), ("Back", 1), ("Back", 2) })
        {
            GUI.Click(button);
            Run();
            Assert.Equal(scene, Application.loadedLevel);
        }
    }
}
