/*
 * Exercises the laser trackers, the Texas star targets and the match. Tracker wires the mark,
 * pointer, laser and player objects used by Lookat, Lookat2 and SPMK6 through a dynamic parameter,
 * and Sosig creates targets as objects named Sosig_Torso carrying a SosigLink, optionally
 * announcing them to a tracker's trigger. The tracker tests run frames and then check which target
 * is locked, whether the laser and mark are on, and where the mark has moved.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class TargetTests : Scene
{
    // The parts every laser tracker's prefab wires; the player stands at the origin facing +Z.
    static void Tracker(dynamic t)
    {
        GameObject g = t.gameObject;
        t.mark = Go("mark", g);
        t.lookAtObj = Go("pointer", g);
        t.laser = g.AddComponent<LAPD2019Laser>();
        // The player is its own root object, so the SPMK6 test can move and turn it apart from the
        // tracker.
        t.player = Go("player").transform;
    }

    /// <summary>
    /// Creates a named torso with a SosigLink; with a trigger given, it also sends OnTriggerEnter
    /// with the torso's collider, which is how the Lookat2 and SPMK6 tests make targets known.
    /// </summary>
    static SosigLink Sosig(float x, float y, float z, MonoBehaviour trigger = null)
    {
        GameObject torso = Go("Sosig_Torso", null, x, y, z);
        SosigLink link = torso.AddComponent<SosigLink>();
        if (trigger != null) trigger.gameObject.SendMessage("OnTriggerEnter", torso.AddComponent<Collider>());
        return link;
    }

    /// <summary>
    /// Creates an attachment with an interface and mounts it on a fresh wheel mount, so each star
    /// test starts with the plate attached.
    /// </summary>
    static FVRFireArmAttachment Plate(GameObject g)
    {
        FVRFireArmAttachment plate = g.AddComponent<FVRFireArmAttachment>();
        plate.AttachmentInterface = Go("interface", g).AddComponent<FVRFireArmAttachmentInterface>();
        plate.AttachToMount(Go("wheel").AddComponent<FVRFireArmAttachmentMount>());
        return plate;
    }

    [Fact]
    public void LookatLocksTheNearestSosigAndLetsGoWhenNoneIsLeft()
    {
        Lookat look = Make<Lookat>(l => Tracker(l));
        SosigLink near = Sosig(10f, 0f, 10f), far = Sosig(0f, 0f, 30f);
        // The first frame leaves the laser and mark off; the lock shows only after a second frame.
        Run();
        Assert.False(look.laser.IsOn || look.mark.activeSelf);
        Run();
        Assert.True(look.laser.IsOn && look.mark.activeSelf);
        Assert.Same(near.transform, look.nearestAI);
        Vector3 aim = look.lookAtObj.transform.forward;
        // The near target at (10, 0, 10) is about 14.1 from the origin against 30 for the far one,
        // and the pointer aims straight along (1, 0, 1) with no roll.
        Assert.Equal(1f, Vector3.Dot(aim, new Vector3(1f, 0f, 1f).normalized), 3);
        Assert.Equal(0f, look.lookAtObj.transform.localEulerAngles.z, 3);
        Run(60);
        Assert.Equal(0f, Vector3.Distance(look.mark.transform.position, near.transform.position), 2);
        Object.Destroy(near.gameObject);
        Object.Destroy(far.gameObject);
        // After both targets are destroyed and two frames run, the laser and mark are off and the
        // mark is back at its local origin.
        Run(2);
        Assert.False(look.laser.IsOn || look.mark.activeSelf);
        Assert.Equal(Vector3.zero, look.mark.transform.localPosition);
    }

    [Fact]
    public void LookatResetsTheMarkEachFrameWhenTheNearestIsOver1000Away()
    {
        Lookat look = Make<Lookat>(l => Tracker(l));
        SosigLink far = Sosig(0f, 0f, 1200f);
        Run(60);
        // At 1200 away, the mark has not reached the target after 60 frames.
        Assert.True(Vector3.Distance(look.mark.transform.position, far.transform.position) > 100f);
    }

    [Fact]
    public void Lookat2TracksOnlySosigsThatEnteredAndDropsDestroyedOnes()
    {
        Lookat2 look = Make<Lookat2>(l => Tracker(l));
        // This target at (1, 0, 1) is closer but never entered the trigger, so the farther entered
        // one is locked.
        Sosig(1f, 0f, 1f);
        SosigLink entered = Sosig(0f, 0f, 20f, look);
        Run(2);
        Assert.Same(entered.transform, look.nearestAI);
        Assert.True(look.laser.IsOn);
        Object.Destroy(entered.gameObject);
        Run(2);
        // Destroying the tracked target empties the tracked list and turns off the laser and mark.
        Assert.Empty(look.currentAI);
        Assert.False(look.laser.IsOn || look.mark.activeSelf);
        SosigLink far = Sosig(0f, 0f, 2600f, look);
        Run(60);
        Assert.True(Vector3.Distance(look.mark.transform.position, far.transform.position) > 100f);
    }

    [Fact]
    public void Spmk6LocksTheNearestTargetAheadOfAMuzzleAwayFromTheOrigin()
    {
        SPMK6 sight = Make<SPMK6>(s => { Tracker(s); s.muzzle = Go("muzzle", null, 10f, 0f, 0f); });
        sight.player.position = new Vector3(10f, 0f, -1f);
        SosigLink ahead = Sosig(10f, 0f, 20f, sight);
        // The target at (14, 0, 4) is closer to the muzzle than the one at (10, 0, 20), yet the
        // test expects the farther one, straight ahead of the muzzle, to be locked.
        Sosig(14f, 0f, 4f, sight);
        Run(60);
        Assert.Same(ahead.transform, sight.nearestAI);
        Assert.True(sight.laser.IsOn);
        Assert.Equal(0f, Vector3.Distance(sight.mark.transform.position, ahead.transform.position), 2);
        // Turning the player 20 degrees about y drops the lock: the laser and mark go off and the
        // mark leaves the target, and turning back restores the laser within a frame.
        sight.player.localEulerAngles = new Vector3(0f, 20f, 0f);
        Run(60);
        Assert.True(Vector3.Distance(sight.mark.transform.position, ahead.transform.position) > 1f);
        Assert.False(sight.laser.IsOn || sight.mark.activeSelf);
        sight.player.localEulerAngles = Vector3.zero;
        Run();
        Assert.True(sight.laser.IsOn);
    }

    [Fact]
    public void TexasStarBDropsItsPlateOnlyOnProjectileExplosiveOrMeleeHits()
    {
        TexasStarB star = Make<TexasStarB>(t =>
        {
            t.Attach = Plate(t.gameObject);
            t.interf = t.Attach.AttachmentInterface;
            t.Phys = Go("physics", t.gameObject);
        });
        Run();
        Assert.True(star.Phys.activeSelf);
        // Environment damage leaves the plate mounted and plays no hit sound.
        star.Damage(new Damage { Class = Damage.DamageClass.Environment });
        Assert.NotNull(star.Attach.curMount);
        Assert.Equal(0, star.HitSoundsPlayed);
        star.Damage(new Damage { Class = Damage.DamageClass.Melee });
        Run();
        Assert.True(star.Attach.curMount == null && !star.Phys.activeSelf);
        Assert.Equal(1, star.HitSoundsPlayed);
        // After reattaching, setting the kinetic total on the stored damage and running a frame
        // detaches the plate again.
        star.Attach.AttachToMount(Go("wheel").AddComponent<FVRFireArmAttachmentMount>());
        star.dam.Dam_TotalKinetic = 2f;
        Run();
        Assert.True(star.Attach.curMount == null);
    }

    [Fact]
    public void TexasStarAShowsTheWeightWhileItsMountHoldsAPlate()
    {
        // The weight stays hidden until a plate is attached to the mount, and is shown on the
        // frame after.
        TexasStarA star = Make<TexasStarA>(t => { t.Mount = Go("mount").AddComponent<FVRFireArmAttachmentMount>(); t.Weight = Go("weight"); });
        Run();
        Assert.False(star.Weight.activeSelf);
        Plate(Go("plate")).AttachToMount(star.Mount);
        Run();
        Assert.True(star.Weight.activeSelf);
    }

    [Fact]
    public void ScratchedFireShowsTheDetonationAndDestroysTheCrackerLater()
    {
        scrach match = Make<scrach>(s => { s.Fire = Go("fire"); s.Detonate = Go("detonate"); s.Cracker = Go("cracker"); s.DieTime = 0.5f; });
        match.Fire.SetActive(false);
        Run();
        Assert.False(match.Detonate.activeSelf);
        match.Fire.SetActive(true);
        // With a DieTime of 0.5, the cracker still exists after two 0.25 s frames with the fire
        // lit and is gone after a third, while the detonation is already showing after the first
        // two.
        Run(2, 0.25f);
        Assert.True(match.Detonate.activeSelf && match.Cracker);
        Run(1, 0.25f);
        Assert.False(match.Cracker);
    }
}
