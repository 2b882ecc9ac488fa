/*
 * Exercises the prop components. Each test runs in a new scene built by the Scene base: it wires a
 * component's fields through Make and Go, moves or turns objects, runs frames with Run, then
 * checks renderers, played sounds, granted powers, spawned objects or animator flags. Every
 * position or rotation is set before the Run that follows it, because the tests expect each effect
 * only after a frame has executed. Two tests count spawned objects by finding Rigidbody or
 * ParticleSystem components in the scene, so only the templates and what they spawn may carry
 * those types.
 */
using System.Collections.Generic;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class PropTests : Scene
{
    /// <summary>
    /// Builds a syringe whose first renderer is the closed look and second the opened one, as the
    /// first test's checks show. BitPart carries a Rigidbody and PowderPrefab a ParticleSystem, so
    /// the tests can count spawned bits and powder by finding those component types.
    /// </summary>
    static Syringe Syringe()
    {
        return Make<Syringe>(s =>
        {
            s.Rends = new List<Renderer> { Go("whole", s.gameObject).AddComponent<Renderer>(), Go("open", s.gameObject).AddComponent<Renderer>() };
            s.PenObject = s;
            s.ka = s.gameObject.AddComponent<KillAfter>();
            // Starts disabled so that its enabled flag, checked at the end of the first test,
            // shows the power has been used.
            s.ka.enabled = false;
            s.BitPart = Go("bit");
            s.BitPart.AddComponent<Rigidbody>();
            s.PowderPrefab = Go("powder");
            s.PowderPrefab.AddComponent<ParticleSystem>();
            s.PowderSpawnPoint = s.transform;
        });
    }

    /// <summary>
    /// Moves a component along the vertical axis only; the syringe tests vary y alone to bring it
    /// toward or away from the height where it reacts.
    /// </summary>
    static void At(Component c, float y) { c.transform.position = new Vector3(0f, y, 0f); }

    [Fact]
    public void SyringeIsBittenOpenSpitsAndGrantsItsPowerOnceAtTheHead()
    {
        Syringe syringe = Syringe();
        Assert.True(syringe.Rends[0].enabled && !syringe.Rends[1].enabled);
        syringe.BeginInteraction(Rig.Right);
        At(syringe, 1.6f);
        Run();
        // At 1.6 no power has been granted and nothing has been bitten yet; the move to 1.45 below
        // is what triggers the bite.
        Assert.Empty(Rig.Body.ActivePowers);
        At(syringe, 1.45f);
        Run();
        Assert.Equal(FlintlockPaperCartridge.CartridgeState.BitOpen, syringe.CState);
        Assert.True(syringe.Rends[1].enabled && !syringe.Rends[0].enabled);
        // Comparing with a one-element array means the bite is the only sound played so far, not
        // merely one of several.
        Assert.Equal(new[] { syringe.AudEvent_Bite }, SM.Played);
        // Thirty-five frames of 0.02 s are 0.7 s of game time, enough in this test for the spit to
        // follow the bite.
        Run(35);
        Assert.Contains(syringe.AudEvent_Spit, SM.Played);
        // Two bodies are expected: the BitPart template from the helper and one spat copy, which
        // the test takes to be at index 1 and which must move at 1 m/s or more.
        Rigidbody[] bits = Object.FindObjectsOfType<Rigidbody>();
        Assert.Equal(2, bits.Length);
        Assert.True(bits[1].velocity.magnitude >= 1f);
        // Two dips to 1 and returns to 1.5 give the syringe two chances to grant its power; the
        // single power and single used entry checked after them show the grant happens once.
        for (int i = 0; i < 2; i++)
        {
            At(syringe, 1f);
            Run();
            At(syringe, 1.5f);
            Run();
        }
        Assert.Equal(new[] { syringe.put }, Rig.Body.ActivePowers);
        Assert.Single(GM.CurrentSceneSettings.PowerupsUsed);
        Assert.True(syringe.ka.enabled);
    }

    [Fact]
    public void OpenSyringeTippedShedsPowderAtMost20Times()
    {
        Syringe syringe = Syringe();
        // Setting the state directly skips the bite sequence and starts the syringe already open.
        syringe.CState = FlintlockPaperCartridge.CartridgeState.BitOpen;
        Run();
        // Only the PowderPrefab's system exists while the syringe is upright, so an open syringe
        // that is not tipped sheds nothing.
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        // A -90 degree turn about x tips it; three frames later exactly one powder has appeared.
        Turn(syringe.gameObject, -90f);
        Run(3);
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
        Run(100);
        // 21 is the prefab plus 20 spawned copies: after 103 tipped frames the count has stopped
        // at 20 instead of growing every frame.
        Assert.Equal(21, Object.FindObjectsOfType<ParticleSystem>().Length);
    }

    [Fact]
    public void HandModelsFollowTheHandsOrWhatTheyHold()
    {
        HandFollowing follow = Prefabs.HandModels().GetComponent<HandFollowing>();
        Run();
        // Each model's Animator sits under its follow transform; the Gun and Mag bools are read
        // from these.
        Animator left = follow._ZuoShouWeiZhi.GetComponentInChildren<Animator>(), right = follow._YouShouWeiZhi.GetComponentInChildren<Animator>();
        Assert.Equal(Rig.Left.transform.position, follow._ZuoShouWeiZhi.position);
        Assert.False(left.GetBool("Gun") || left.GetBool("Mag"));
        // The right hand holds an object with a touch pose override and the left hand one without.
        // The test expects the right model at the override's position with Gun set, and the left
        // model at the held object's own position with Mag set.
        FVRInteractiveObject gun = Go("gun", null, 1f, 1f, 1f).AddComponent<FVRInteractiveObject>();
        gun.PoseOverride_Touch = Go("grip", gun.gameObject, 0f, 0.1f, 0f).transform;
        gun.BeginInteraction(Rig.Right);
        Go("mag", null, 2f, 0f, 0f).AddComponent<FVRInteractiveObject>().BeginInteraction(Rig.Left);
        // The yaw is set on the hand, not on the mag, so the later check shows the left model
        // takes its rotation from the hand while its position comes from the held object.
        Rig.Left.transform.localEulerAngles = new Vector3(0f, 30f, 0f);
        Run();
        Assert.Equal(gun.PoseOverride_Touch.position, follow._YouShouWeiZhi.position);
        Assert.True(right.GetBool("Gun") && !right.GetBool("Mag"));
        Assert.Equal(new Vector3(2f, 0f, 0f), follow._ZuoShouWeiZhi.position);
        Assert.Equal(30f, follow._ZuoShouWeiZhi.eulerAngles.y, 3);
        Assert.True(left.GetBool("Mag") && !left.GetBool("Gun"));
    }

    [Fact]
    public void MagLatchForcesAGrabbingEmptyHandOntoTheFoldAndEjects()
    {
        MagRotate latch = Make<MagRotate>(m =>
        {
            m.rot = Go("latch", m.gameObject);
            m.gun = m.gameObject.AddComponent<FVRFireArm>();
            m.gun.Magazine = Go("mag").AddComponent<FVRFireArmMagazine>();
            m.fold = Go("fold").AddComponent<FVRFoldingStockYAxis>();
        });
        // Only the right hand holds something, so although both hands grab, the test expects just
        // the empty left hand to be put onto the fold and made its interactable.
        Go("held").AddComponent<FVRInteractiveObject>().BeginInteraction(Rig.Right);
        Rig.Left.Input.IsGrabbing = Rig.Right.Input.IsGrabbing = true;
        Run();
        Assert.True(latch.leftGrab && !latch.rightGrab);
        Assert.Same(Rig.Left, latch.fold.m_hand);
        Assert.Same(latch.fold, Rig.Left.CurrentInteractable);
        // The left grab is released before the latch is turned, so the latch checks below run with
        // no hand grabbing.
        Rig.Left.Input.IsGrabbing = false;
        Turn(latch.rot, 0f, 40f);
        Run();
        // Unity's bool conversion on the magazine is true while it still exists; at 40 degrees of
        // yaw the magazine stays.
        Assert.True(latch.gun.Magazine);
        Turn(latch.rot, 0f, 10f);
        Run();
        // A yaw of 10 ejects the magazine, while 40 did not.
        Assert.False(latch.gun.Magazine);
        Turn(latch.rot, 0f, 40f);
        Run();
        // After the ejection, turning back to 40 is undone on the next frame: the latch's local
        // yaw reads 0.
        Assert.Equal(0f, latch.rot.transform.localEulerAngles.y);
    }

    [Fact]
    public void SlotAreaHoldsLooseThingsNearAHandAndReleasesHeldOnes()
    {
        Slotarea area = Make<Slotarea>(a => a.parent = Go("holder"));
        // The two objects differ only in position, so distance alone decides which one the area
        // takes.
        FVRPhysicalObject near = Go("near", null, -0.3f, 1.1f, 0.3f).AddComponent<FVRPhysicalObject>(), far = Go("far", null, 0f, 1f, 1f).AddComponent<FVRPhysicalObject>();
        foreach (FVRPhysicalObject o in new[] { near, far })
        {
            o.gameObject.AddComponent<Rigidbody>();
            // OnTriggerStay is delivered with SendMessage and each object's collider, so no
            // physics step is needed to reach the area's handler.
            area.gameObject.SendMessage("OnTriggerStay", o.gameObject.AddComponent<Collider>());
        }
        Assert.Same(area.parent.transform, near.transform.parent);
        Assert.True(near.RootRigidbody.isKinematic && !near.RootRigidbody.useGravity);
        Assert.True(far.transform.parent == null && far.RootRigidbody.useGravity);
        // The object is grabbed before the exit message arrives, and the test expects its parent,
        // gravity and kinematic flag all restored on exit.
        near.BeginInteraction(Rig.Left);
        area.gameObject.SendMessage("OnTriggerExit", near.GetComponent<Collider>());
        Assert.True(near.transform.parent == null && near.RootRigidbody.useGravity && !near.RootRigidbody.isKinematic);
    }

    [Fact]
    public void SmallPropsFollowTheirControls()
    {
        // The center child sits 0.2 below the body, and the test expects that offset to become the
        // body's centre of mass.
        IgnoreLayer weight = Make<IgnoreLayer>(w => { w.rigid = w.gameObject.AddComponent<Rigidbody>(); w.center = Go("center", w.gameObject, 0f, -0.2f, 0f).transform; });
        ChangeLiveries livery = Make<ChangeLiveries>(l =>
        {
            l.rend = l.gameObject.AddComponent<MeshRenderer>();
            l.rend2 = Go("second").AddComponent<MeshRenderer>();
            l.bead = Go("bead", l.gameObject);
            // Four materials; the bead's local x, set later, picks which ones the renderers get.
            l.m1 = new Material(); l.m2 = new Material(); l.m3 = new Material(); l.m4 = new Material();
        });
        control_component pick = Make<control_component>(c => { c.Comp = Go("a"); c.Comp2 = Go("b"); c.Rot = Go("rot"); });
        controll_component keep = Make<controll_component>(c => { c.Comp = Go("c"); c.Rot = Go("yaw"); });
        // swap shows the first object only while the second is inactive, as the checks before and
        // after the second frame together show.
        enableanddisable swap = Make<enableanddisable>(e => { e.enable = Go("shown"); e.disable = Go("hidden"); });
        Run();
        Assert.Equal(-0.2f, weight.rigid.centerOfMass.y);
        Assert.Same(livery.m1, livery.rend2.material);
        // At rest pick shows its first object and hides the second, and swap keeps its first
        // object hidden because the second is still active.
        Assert.True(pick.Comp.activeSelf && !pick.Comp2.activeSelf && !swap.enable.activeSelf);
        // A bead at x 2 gives both renderers m3; moving it to x 3 later gives the first renderer
        // m4.
        livery.bead.transform.localPosition = new Vector3(2f, 0f, 0f);
        // A pitch of 350 flips pick to its second object.
        Turn(pick.Rot, 350f);
        keep.Comp.SetActive(false);
        // keep's object was switched off directly; a yaw of 355 switches it back on, while a yaw
        // of 20 afterwards switches it off.
        Turn(keep.Rot, 0f, 355f);
        swap.disable.SetActive(false);
        Run();
        Assert.True(livery.rend.material == livery.m3 && livery.rend2.material == livery.m3);
        Assert.True(pick.Comp2.activeSelf && !pick.Comp.activeSelf && swap.enable.activeSelf && keep.Comp.activeSelf);
        livery.bead.transform.localPosition = new Vector3(3f, 0f, 0f);
        Turn(keep.Rot, 0f, 20f);
        Run();
        Assert.Same(livery.m4, livery.rend.material);
        Assert.False(keep.Comp.activeSelf);
    }

    [Fact]
    public void GuitarResetStopsOnceOnTheWayUpAndCuesOnceOnTheWayDown()
    {
        guitarreset reset = Make<guitarreset>(g => { g.rot = Go("neck", g.gameObject); g.song = g.gameObject.AddComponent<AudioSource>(); });
        Run();
        Assert.False(reset.song.isPlaying);
        // UnPause making it play shows the first frame paused the source rather than leaving it
        // stopped.
        reset.song.UnPause();
        Assert.True(reset.song.isPlaying);
        // A second frame at the same angle does not pause it again, so the pause happens once.
        Run();
        Assert.True(reset.song.isPlaying);
        Turn(reset.rot, 50f);
        Run();
        // After the neck is turned to 50 degrees, UnPause no longer resumes it, meaning the source
        // was stopped rather than paused.
        reset.song.UnPause();
        Assert.False(reset.song.isPlaying);
        reset.song.Play();
        // A fresh Play survives the next frame, so the stop also happens only once.
        Run();
        Assert.True(reset.song.isPlaying);
    }

    [Fact]
    public void GuitarLeverPausesPast25AndASlapPlaysAgain()
    {
        guitarscript guitar = Make<guitarscript>(g => { g.reset = Go("lever", g.gameObject); g.resetvolume = Go("volume", g.gameObject); g.song = g.gameObject.AddComponent<AudioSource>(); });
        guitar.song.Play();
        // Turning the lever to 30 is clamped back to 25 on the frame, which also pauses the song
        // and shows the volume control.
        Turn(guitar.reset, 30f);
        Run();
        Assert.Equal(25f, guitar.reset.transform.localEulerAngles.x);
        Assert.False(guitar.song.isPlaying);
        Assert.True(guitar.resetvolume.activeSelf);
        // A hand collider entering the trigger counts as the slap that resets the lever.
        guitar.gameObject.SendMessage("OnTriggerEnter", Go("hand").AddComponent<Collider>());
        Run();
        Assert.Equal(0f, guitar.reset.transform.localEulerAngles.x);
        // On the frame of the slap the lever returns to 0 but the song is still silent; it plays
        // only on the frame after.
        Assert.False(guitar.song.isPlaying);
        Run();
        Assert.True(guitar.song.isPlaying);
        Assert.False(guitar.resetvolume.activeSelf);
        Turn(guitar.reset, 20f);
        // With the lever at 20 and the volume control at 10, the test expects a volume of 0.6.
        Turn(guitar.resetvolume, 10f);
        Run();
        Assert.Equal(0.6f, guitar.song.volume, 4);
    }
}
