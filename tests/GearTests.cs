/*
 * Exercises the hearing protectors, gas filter, gas mask and slot-driven display scripts through
 * the scene host, setting their fields by hand and asserting after each Run. Ear wires the parts
 * the protectors share, and Attachment and Mount set up attached variants on guns that are or are
 * not in a player slot. The tests read the shared AudioListener volume and a low-pass filter's
 * cutoff, and they raise shots through the scene settings. Several tests end by destroying the
 * object to check that it releases those global effects.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class GearTests : Scene
{
    static FVRSceneSettings Settings { get { return GM.CurrentSceneSettings; } }

    // The parts every hearing protector's prefab wires.
    static void Ear(dynamic e)
    {
        // dynamic binds these fields by name at run time, so any protector class with these names
        // can be wired here, and a missing field fails only when the test runs.
        GameObject g = e.gameObject;
        e.powerswitch = Go("switch", g);
        e.alf = g.AddComponent<AudioLowPassFilter>();
        e.on = Go("on", g);
        e.off = Go("off", g);
        e.whole = Go("whole", g);
    }

    static T Attachment<T>() where T : Component
    {
        // The attachment variants hold an FVRFireArmAttachment as mainOBJ, whereas TacEarPro holds
        // an FVRPhysicalObject.
        return Make<T>(e => { Ear(e); ((dynamic)e).mainOBJ = e.gameObject.AddComponent<FVRFireArmAttachment>(); });
    }

    /// <summary>
    /// When slotted is true, the gun that carries the mount is put in a player slot; the protector
    /// tests use that slot and the mount's name.
    /// </summary>
    static FVRFireArmAttachmentMount Mount(string name, bool slotted)
    {
        FVRFireArmAttachmentMount mount = Go(name).AddComponent<FVRFireArmAttachmentMount>();
        mount.MyObject = Go("gun").AddComponent<FVRPhysicalObject>();
        if (slotted) Slot(mount.MyObject);
        return mount;
    }

    [Fact]
    public void EarProInASlotAmplifiesAndFiltersShotsAndStopsWhenOutOrDestroyed()
    {
        TacEarPro ear = Make<TacEarPro>(e => { Ear(e); e.mainOBJ = e.gameObject.AddComponent<FVRPhysicalObject>(); });
        Slot(ear.mainOBJ);
        Run();
        Assert.True(ear.whole.activeSelf && ear.off.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        Turn(ear.powerswitch, 45f);
        // The cutoff set to 9985 climbs 10 in one frame to 9995, then stops at 10000; a player
        // shot drops it to 200 and a sosig shot to 400.
        ear.alf.cutoffFrequency = 9985f;
        Run();
        Assert.True(ear.on.activeSelf && !ear.off.activeSelf);
        Assert.Equal(1.5f, AudioListener.volume);
        Assert.Equal(9995f, ear.alf.cutoffFrequency);
        Run();
        Assert.Equal(10000f, ear.alf.cutoffFrequency);
        Settings.OnShotFired(null);
        Assert.Equal(200f, ear.alf.cutoffFrequency);
        Settings.OnSosiggunFired(null);
        Assert.Equal(400f, ear.alf.cutoffFrequency);
        // Held in the hand rather than slotted, the protector is hidden and the volume goes back
        // to 1.
        ear.mainOBJ.BeginInteraction(Rig.Right);
        Run();
        Assert.False(ear.whole.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        Object.Destroy(ear.gameObject);
        Run();
        // The cutoff stays at 400 after destruction, so the destroyed protector no longer answers
        // shot events.
        Settings.OnShotFired(null);
        Assert.Equal(400f, ear.alf.cutoffFrequency);
    }

    [Fact]
    public void EarPro2WorksOnASlottedObjectsMountOrSlottedItself()
    {
        TacEarPro2 ear = Attachment<TacEarPro2>();
        Turn(ear.powerswitch, 60f);
        // On a rail whose gun is not slotted, it stays hidden and the volume stays at 1 even with
        // the switch at 60; a slotted gun's mount makes it work.
        ear.mainOBJ.AttachToMount(Mount("rail", false));
        Run();
        Assert.False(ear.whole.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        ear.mainOBJ.DetachFromMount();
        ear.mainOBJ.AttachToMount(Mount("rail", true));
        Run();
        Assert.True(ear.whole.activeSelf && ear.on.activeSelf);
        Assert.Equal(1.5f, AudioListener.volume);
        ear.mainOBJ.DetachFromMount();
        Run();
        Assert.False(ear.whole.activeSelf);
        Slot(ear.mainOBJ);
        Run();
        Assert.True(ear.whole.activeSelf);
        Object.Destroy(ear.gameObject);
        Run();
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void EarPro3IsOffOnlyInThePodCase()
    {
        TacEarPro3 ear = Attachment<TacEarPro3>();
        // Unlike EarPro2, this one works on an unslotted mount; only under a mount named PodCase,
        // even a slotted one, is it off.
        ear.mainOBJ.AttachToMount(Mount("PodCase", true));
        Run();
        Assert.False(ear.whole.activeSelf);
        ear.mainOBJ.DetachFromMount();
        ear.mainOBJ.AttachToMount(Mount("Helmet", false));
        Turn(ear.powerswitch, 50f);
        Run();
        Assert.True(ear.whole.activeSelf && ear.on.activeSelf);
        Assert.Equal(1.5f, AudioListener.volume);
        Settings.OnSosiggunFired(null);
        Assert.Equal(400f, ear.alf.cutoffFrequency);
        Object.Destroy(ear.gameObject);
        Run();
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void HeadsetIsWornWhileTheHeadsetSensorIsInside()
    {
        ComTacHeadset set = Make<ComTacHeadset>(e => Ear(e));
        Collider sensor = Go("HeadsetSensor").AddComponent<Collider>();
        // Only a collider named HeadsetSensor counts as wearing the headset; a Hand collider does
        // not.
        set.gameObject.SendMessage("OnTriggerEnter", Go("Hand").AddComponent<Collider>());
        Run();
        Assert.False(set.whole.activeSelf);
        set.gameObject.SendMessage("OnTriggerEnter", sensor);
        Turn(set.powerswitch, 45f);
        Run();
        Assert.True(set.whole.activeSelf && set.on.activeSelf);
        // Worn and on, the headset lifts the volume to 1.75, above the others' 1.5, and a shot
        // cuts to 100 instead of 200.
        Assert.Equal(1.75f, AudioListener.volume);
        Settings.OnShotFired(null);
        Assert.Equal(100f, set.alf.cutoffFrequency);
        Turn(set.powerswitch, 10f);
        Run();
        Assert.True(set.off.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        set.gameObject.SendMessage("OnTriggerExit", sensor);
        Run();
        Assert.False(set.whole.activeSelf);
        // A shot after destruction leaves this 500 unchanged, showing that the headset has stopped
        // reacting.
        set.alf.cutoffFrequency = 500f;
        Object.Destroy(set.gameObject);
        Run();
        Settings.OnShotFired(null);
        Assert.Equal(500f, set.alf.cutoffFrequency);
    }

    [Fact]
    public void GasFilterCountsOnlyWhileMountedAndDropsOffWhenSpent()
    {
        GasFilter filter = Make<GasFilter>(g =>
        {
            g.INTERF = Go("interface", g.gameObject).AddComponent<SuppressorInterface>();
            g.INTERF.enabled = false;
            g.AttachmentInterface = g.INTERF;
            g.RB = g.gameObject.AddComponent<Rigidbody>();
            g.RB.isKinematic = true;
            g.RB.useGravity = false;
            g.minutesleft = 1f;
        });
        FVRFireArmAttachmentMount mask = Mount("mask", false);
        // A 30 passed to Run while unmounted leaves timerG at 0, because the filter counts only on
        // a mount.
        Run(1, 30f);
        Assert.Equal(0f, filter.timerG);
        filter.AttachToMount(mask);
        Run(1, 30f);
        Assert.True(ToxicGasFramework.PlayerBlindness._isAMaskEquipped);
        Assert.Same(mask, filter.curMount);
        filter.DetachFromMount();
        Run();
        Assert.False(ToxicGasFramework.PlayerBlindness._isAMaskEquipped);
        filter.AttachToMount(mask);
        // The two mounted Run calls with 30 add up to 60, the one minute in minutesleft, so the
        // spent filter leaves the mask, clears the flag and falls under gravity.
        Run(1, 30f);
        Assert.False(ToxicGasFramework.PlayerBlindness._isAMaskEquipped);
        Assert.Empty(mask.AttachmentsList);
        Assert.True(filter.isUsed && filter.RB.useGravity && !filter.RB.isKinematic);
    }

    [Fact]
    public void GasMaskShowsOnlyWhenSlottedWithoutDetect()
    {
        GasMaskFilterDetect mask = Make<GasMaskFilterDetect>(m =>
        {
            m.Phy = m.gameObject.AddComponent<FVRPhysicalObject>();
            m.GM = Go("mask", m.gameObject);
            m.Breath = Go("breath", m.gameObject);
            // Detect is a separate object that starts inactive; while it is active, the mask and
            // breath stay hidden even in a slot.
            m.Detect = Go("detect");
            m.Detect.SetActive(false);
        });
        Run();
        Assert.False(mask.GM.activeSelf || mask.Breath.activeSelf);
        Slot(mask.Phy);
        Run();
        Assert.True(mask.GM.activeSelf && mask.Breath.activeSelf);
        mask.Detect.SetActive(true);
        Run();
        Assert.False(mask.GM.activeSelf || mask.Breath.activeSelf);
    }

    [Fact]
    public void EnableWhenSlotedFollowsThePlayerSlotOrSitsAtZero()
    {
        EnableWhenSloted item = Make<EnableWhenSloted>(e =>
        {
            e.mainObj = e.gameObject.AddComponent<FVRPhysicalObject>();
            e.objectToEnable = Go("shown", e.gameObject, 1f, 2f, 3f);
            e.MT = Go("target", null, 4f, 5f, 6f).transform;
        });
        // MT sits at (4, 5, 6) turned 90 about y, and once slotted the shown object takes that
        // height and yaw; the yaw is compared to three places because it may be read back from the
        // quaternion.
        item.MT.localEulerAngles = new Vector3(0f, 90f, 0f);
        Run();
        Assert.False(item.objectToEnable.activeSelf);
        Slot(item.mainObj);
        Run();
        Assert.True(item.objectToEnable.activeSelf);
        Assert.Equal(5f, item.objectToEnable.transform.position.y);
        Assert.Equal(90f, item.objectToEnable.transform.eulerAngles.y, 3);
        // Out of the slot, the shown object goes to local zero with no yaw, not back to its
        // starting (1, 2, 3).
        Slot(item.mainObj, false);
        Run();
        Assert.Equal(Vector3.zero, item.objectToEnable.transform.localPosition);
        Assert.Equal(0f, item.objectToEnable.transform.localEulerAngles.y);
    }

    // The follow-head scripts differ only in the item's type.
    static void AssertFollowsHead<T>(System.Func<GameObject, FVRPhysicalObject> item) where T : Component
    {
        // dynamic lets one helper set and read staticGEO, movingGEO and mainObj by name on either
        // follow type, and item supplies the matching physical object.
        dynamic follow = Make<T>(f =>
        {
            dynamic d = f;
            d.mainObj = (dynamic)item(f.gameObject);
            d.staticGEO = Go("static", f.gameObject);
            d.movingGEO = Go("moving", f.gameObject);
        });
        Run();
        Assert.True(follow.staticGEO.activeSelf && !follow.movingGEO.activeSelf);
        Slot(follow.mainObj);
        Run();
        Assert.True(follow.movingGEO.activeSelf && !follow.staticGEO.activeSelf);
        Slot(follow.mainObj, false);
        Run();
        Assert.True(follow.staticGEO.activeSelf && !follow.movingGEO.activeSelf);
    }

    [Fact]
    public void FollowHeadShowsMovingGeometryOnlyInAPlayerSlot()
    {
        AssertFollowsHead<FollowHeadOnSloted>(g => g.AddComponent<FVRPhysicalObject>());
    }

    [Fact]
    public void FollowHeadAttachShowsMovingGeometryOnlyInAPlayerSlot()
    {
        AssertFollowsHead<FollowHeadOnSlotedAttach>(g => g.AddComponent<FVRFireArmAttachment>());
    }
}
