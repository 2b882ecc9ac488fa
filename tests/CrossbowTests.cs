/*
 * Exercises the crossbow launcher and its multi-use arrow through the scene host. The helpers
 * build each from named child objects, and each test turns dials, moves parts or sends collision
 * and trigger messages, then advances frames with Run before asserting. The launcher's switches
 * set the held intensities and step the ammo type, which also turns the mounted arrow's ladder
 * sight, and the sight's angle picks the arrow's mode. Drawing, high-explosive arming and the
 * grapple rope are checked by the numbers they produce.
 */
using System.Linq;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class CrossbowTests : Scene
{
    /// <summary>
    /// The slide starts at local z 0.255, level with the fore-end, and the tip sits at 0.5; the
    /// draw test measures power against that 0.255 of travel.
    /// </summary>
    static CBLauncher Launcher()
    {
        return Make<CBLauncher>(c =>
        {
            GameObject g = c.gameObject;
            c.switchstable = Go("stabiliser", g);
            c.typeSwitch = Go("typeSwitch", g);
            c.normal = Go("normal", g);
            c.he = Go("he", g);
            c.grapple = Go("grapple", g);
            c.main = g.AddComponent<FVRPhysicalObject>();
            c.disablepiece = Go("drawMode", g);
            c.mount = Go("mount", g).AddComponent<FVRFireArmAttachmentMount>();
            c.mount.EnableOnHover = Go("hover", g);
            c.slidingpiece = Go("slide", g, 0f, 0f, 0.255f).AddComponent<FVRInteractiveObject>();
            c.fore = Go("fore", g, 0f, 0f, 0.255f).transform;
            c.foretip = Go("foretip", g, 0f, 0f, 0.5f).transform;
            c.speed = 5f;
        });
    }

    /// <summary>
    /// The ladder sight is the attachment interface's own object, so turning it picks the arrow's
    /// mode. LM_Grapple holds the Environment layer's bit, and the blast prefab carries a
    /// ParticleSystem, which is how the explosion tests count blasts.
    /// </summary>
    static MultipleUseArrow Arrow(float z = 0f)
    {
        return Make<MultipleUseArrow>(a =>
        {
            GameObject g = a.gameObject;
            a.transform.position = new Vector3(0f, 0f, z);
            a.AttachmentInterface = Go("interface", g).AddComponent<FVRFireArmAttachmentInterface>();
            a.laddersight = a.AttachmentInterface.gameObject;
            g.AddComponent<Rigidbody>();
            a.tlight = Go("light", g);
            a.knots = Go("knots", g);
            a.RopePoint = Go("ropePoint", g).transform;
            a.BundledRope = Go("bundle", g);
            a.FakeKnot = Go("fakeKnot", g);
            a.FakeRopeLength = Go("fakeRope", g);
            a.RopeLengthPrefab = Go("ropeLength");
            a.RopeLengthPrefab.AddComponent<FVRHandGrabPoint>();
            a.LM_Grapple = 1 << LayerMask.NameToLayer("Environment");
            a.SpawnOnDestruction = new[] { Go("blast") };
            a.SpawnOnDestruction[0].AddComponent<ParticleSystem>();
        });
    }

    /// <summary>
    /// A box centred on the given point with full sizes, so its faces lie half a size away: ground
    /// at y -0.5 with height 1 has its top at y 0.
    /// </summary>
    static GameObject Environment(float x, float y, float z, float width, float height, float depth)
    {
        GameObject g = Go("environment", null, x, y, z);
        g.layer = LayerMask.NameToLayer("Environment");
        g.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
        return g;
    }

    [Fact]
    public void StabiliserSetsTheHeldIntensities()
    {
        CBLauncher bow = Launcher();
        // An angle of 50 gives the stiff pair 0.1 and 0.05, and 30 gives the loose pair 0.5 and
        // 0.5; only these two angles are pinned.
        Turn(bow.switchstable, 50f);
        Run();
        Assert.Equal(0.1f, bow.main.MoveIntensity);
        Assert.Equal(0.05f, bow.main.RotIntensity);
        Turn(bow.switchstable, 30f);
        Run();
        Assert.Equal(0.5f, bow.main.MoveIntensity);
        Assert.Equal(0.5f, bow.main.RotIntensity);
    }

    [Fact]
    public void EachRiseOfTheTypeSwitchStepsTheAmmoTypeAndTheMountedArrowsMode()
    {
        CBLauncher bow = Launcher();
        MultipleUseArrow arrow = Arrow();
        arrow.AttachToMount(bow.mount);
        Run(3);
        // One rise turns the switch up to 50 and back to 0, so each up-and-down steps the type
        // once: normal, HE, grapple, then normal again.
        void Rise(int settle) { Turn(bow.typeSwitch, 50f); Run(); Turn(bow.typeSwitch, 0f); Run(settle); }
        Assert.True(bow.normal.activeSelf && !bow.he.activeSelf && !bow.grapple.activeSelf);
        Assert.Equal(0f, arrow.laddersight.transform.localEulerAngles.x);
        Rise(1);
        Assert.True(bow.he.activeSelf && !bow.normal.activeSelf);
        Assert.Equal(45f, arrow.laddersight.transform.localEulerAngles.x);
        Assert.True(arrow.tlight.activeSelf);
        Rise(1);
        Assert.True(bow.grapple.activeSelf && !bow.he.activeSelf);
        Assert.True(arrow.knots.activeSelf && !arrow.tlight.activeSelf);
        Rise(2);
        Assert.True(bow.normal.activeSelf && !bow.grapple.activeSelf);
        Assert.False(arrow.knots.activeSelf || arrow.tlight.activeSelf);
    }

    [Fact]
    public void DrawingTakesTheOtherHandOnceAndReleaseShootsTheArrow()
    {
        CBLauncher bow = Launcher();
        MultipleUseArrow arrow = Arrow(0.3f);
        arrow.AttachToMount(bow.mount);
        FVRInteractiveObject thing = Go("thing").AddComponent<FVRInteractiveObject>();
        thing.BeginInteraction(Rig.Left);
        bow.main.BeginInteraction(Rig.Right);
        Run();
        Assert.False(thing.IsHeld);
        Assert.Same(bow.slidingpiece, Rig.Left.CurrentInteractable);
        Assert.True(bow.slidingpiece.IsHeld);
        // The slide travels from 0.255 back to 0: pushed ahead to 0.3 it returns to 0.255, and
        // pulled to -0.1 it stops at 0.
        bow.slidingpiece.transform.localPosition = new Vector3(0f, 0f, 0.3f);
        Run();
        Assert.Equal(0.255f, bow.slidingpiece.transform.localPosition.z);
        bow.slidingpiece.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        Run();
        // Power grows with the pull: at z 0.1 the slide is 0.155 into its 0.255 travel, so 5000 ×
        // 0.155 / 0.255 ≈ 3039.2.
        Assert.Equal(5000f * 0.155f / 0.255f, bow.power, 1);
        bow.slidingpiece.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        Run();
        Assert.Equal(0f, bow.slidingpiece.transform.localPosition.z);
        Assert.Equal(5000f, bow.power);
        bow.slidingpiece.EndInteraction(Rig.Left);
        // Grabbing the other object again after letting go of the slide must hold, because the bow
        // takes the hand only once per draw.
        thing.BeginInteraction(Rig.Left);
        Run();
        Assert.Same(thing, Rig.Left.CurrentInteractable);
        Assert.Equal(0.1f, bow.slidingpiece.transform.localPosition.z, 4);
        Run(2);
        Assert.Contains(bow.audioshoot, SM.Played);
        Assert.True(arrow.curMount == null && bow.mount.AttachmentsList.Count == 0);
        Assert.False(bow.mount.EnableOnHover.activeSelf);
        // With Time.fixedDeltaTime at 0.02, the expected forward speed is 0.2 × 5000 × 0.02 = 20,
        // compared to two places.
        Assert.Equal(0.2f * 5000f * Time.fixedDeltaTime, arrow.RootRigidbody.velocity.z, 2);
        Assert.True(bow.power == 0f && !bow.isPulled && !bow.transferedcontrol);
    }

    [Fact]
    public void LadderSightPicksTheArrowsMode()
    {
        MultipleUseArrow arrow = Arrow();
        // The sight's angle picks the mode: 40 gives the tracer light, 70 and 90 give the knots,
        // and 0 gives neither.
        Turn(arrow.laddersight, 40f);
        Run();
        Assert.True(arrow.tlight.activeSelf && !arrow.knots.activeSelf);
        Turn(arrow.laddersight, 90f);
        Run();
        Assert.True(arrow.knots.activeSelf && !arrow.tlight.activeSelf);
        Turn(arrow.laddersight, 70f);
        Run();
        Assert.True(arrow.knots.activeSelf);
        // Rotate leaves the euler hint behind, so from here the sight's angle is read back from
        // its quaternion; seven steps of -10 about the right axis undo 70 degrees.
        for (int i = 0; i < 7; i++) arrow.laddersight.transform.Rotate(Vector3.right, -10f);
        Run();
        Assert.False(arrow.knots.activeSelf || arrow.tlight.activeSelf);
    }

    [Fact]
    public void HighExplosiveArrowArmsPast45AndExplodesBelow40()
    {
        MultipleUseArrow arrow = Arrow();
        arrow.transform.position = new Vector3(1f, 2f, 3f);
        Turn(arrow.laddersight, 45f);
        arrow.RootRigidbody.velocity = new Vector3(0f, 0f, 30f);
        Run();
        // With the sight at 45 the arrow is in HE mode: a speed of 30 does not arm it, 50 does, 42
        // keeps it armed and alive, and 30 then sets it off.
        Assert.False(arrow.isHEact);
        arrow.RootRigidbody.velocity = new Vector3(0f, 0f, 50f);
        Run();
        arrow.RootRigidbody.velocity = new Vector3(0f, 0f, 42f);
        Run();
        Assert.True(arrow.isHEact && arrow);
        arrow.RootRigidbody.velocity = new Vector3(0f, 0f, 30f);
        Run();
        Assert.False(arrow);
        ParticleSystem[] blasts = Object.FindObjectsOfType<ParticleSystem>();
        // Two ParticleSystems exist after the blast, the prefab's and the copy spawned at the
        // arrow, which is the second found and sits at height 2.
        Assert.Equal(2, blasts.Length);
        Assert.Equal(2f, blasts[1].transform.position.y);
    }

    [Fact]
    public void SeekerExplodesTheArrowOnAnAgentBody()
    {
        MultipleUseArrow arrow = Arrow();
        HEseaker seeker = Go("seeker", arrow.gameObject).AddComponent<HEseaker>();
        seeker.arrow = arrow;
        GameObject body = Go("sosig");
        // A collider on the default layer leaves the arrow alone; only one on the AgentBody layer
        // sets it off and spawns a blast.
        seeker.gameObject.SendMessage("OnTriggerEnter", Go("wall").AddComponent<Collider>());
        Run();
        Assert.True(arrow);
        body.layer = LayerMask.NameToLayer("AgentBody");
        seeker.gameObject.SendMessage("OnTriggerEnter", body.AddComponent<Collider>());
        Run();
        Assert.False(arrow);
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
    }

    [Fact]
    public void GrappleHangsWrapsLandsAndIsRetractedByGrabbing()
    {
        MultipleUseArrow arrow = Arrow();
        arrow.transform.position = new Vector3(0f, 2f, 0f);
        arrow.laddersight.transform.Rotate(Vector3.right, 90f);
        arrow.AttachToMount(Go("bow").AddComponent<FVRFireArmAttachmentMount>());
        Run(2);
        Assert.True(arrow.IsRopeFree && arrow.FakeRopeLength.activeSelf);
        Assert.Equal(200f, arrow.FakeRopeLength.transform.localScale.z);
        GameObject ground = Environment(0f, -0.5f, 0f, 2f, 1f, 2f);
        Run();
        // The ground's top is at -0.5 + 1 / 2 = 0, two below the arrow at height 2, so the hanging
        // rope shortens to 2 and its point rests at y 0.
        Assert.Equal(2f, arrow.FakeRopeLength.transform.localScale.z, 4);
        Assert.Equal(0f, arrow.currentRopePoint.y, 4);
        ground.SetActive(false);
        GameObject wall = Environment(0f, 1f, 2f, 1f, 4f, 0.2f);
        arrow.DetachFromMount();
        // Moved to z 4, the line from the earlier rope point to the arrow crosses the wall
        // spanning z 1.9 to 2.1, so one segment is laid and its length equals the anchor's
        // distance from the origin.
        arrow.transform.position = new Vector3(0f, 2f, 4f);
        Run();
        Assert.Single(arrow.m_ropeLengths);
        Vector3 anchor = arrow.finalRopePoints.Single();
        Assert.Equal(2.125f, anchor.z, 4);
        Assert.Equal(anchor.magnitude, arrow.m_ropeLengths[0].transform.localScale.z, 4);
        Run();
        Assert.True(arrow.FakeRopeLength.activeSelf);
        Assert.Equal(Vector3.Distance(arrow.RopePoint.position, anchor), arrow.FakeRopeLength.transform.localScale.z, 4);
        GameObject crate = Environment(5f, 0f, 0f, 1f, 1f, 1f);
        crate.AddComponent<Rigidbody>();
        // A hit on a body with a Rigidbody does not land the arrow; a hit on the static wall lands
        // it, freezes it and adds a second rope point.
        arrow.gameObject.SendMessage("OnCollisionEnter", new Collision(crate));
        Assert.False(arrow.m_hasLanded);
        arrow.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
        Assert.True(arrow.m_hasLanded && arrow.RootRigidbody.isKinematic);
        Assert.Equal(2, arrow.finalRopePoints.Count);
        FVRHandGrabPoint first = arrow.m_ropeLengths[0].GetComponent<FVRHandGrabPoint>(), last = arrow.m_ropeLengths[1].GetComponent<FVRHandGrabPoint>();
        Assert.Same(last, first.ConnectedGrabPoint_Base);
        Assert.Same(first, last.ConnectedGrabPoint_End);
        arrow.BeginInteraction(Rig.Right);
        Run();
        // Grabbing the landed arrow retracts the rope: the segments are destroyed, which == null
        // reports, the points are cleared and physics resumes.
        Assert.True(first == null && last == null);
        Assert.Empty(arrow.finalRopePoints);
        Assert.False(arrow.RootRigidbody.isKinematic);
    }
}
