/*
 * Exercises the hunger and thirst meter and the can and bottle props that feed it. Meter, can and
 * bottle come from Prefabs, and health, powers and deaths are read from the shared rig body. Tests
 * that check levels after eating or drinking make the meter first, set its levels directly, then
 * move or turn the prop and run frames before asserting.
 */
using System.Linq;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class SurvivalTests : Scene
{
    [Fact]
    public void MeterShowsLevelsTiltsNearLeftHandAndFallsOnlyWhileDamageIsRegistered()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        Run(2);
        Assert.Equal("H:99", meter.textH.text);
        // Thirst is down by exactly two steps of valueDropRate1 after two frames, so it drops by
        // that rate once per frame.
        Assert.Equal(100f - 2 * meter.valueDropRate1, meter.levelOfThirsty, 4);
        Assert.Equal(0f, meter.textsRot.transform.localEulerAngles.x);
        // Putting the left hand 0.05 beside the meter tilts the texts to 90 degrees on x.
        Rig.Left.transform.position = meter.transform.position + new Vector3(0.05f, 0f, 0f);
        // With damage registration off, the test expects hunger at 100 and the thirst text still
        // at T:99 after another frame.
        GM.CurrentSceneSettings.DoesDamageGetRegistered = false;
        Run();
        Assert.Equal(90f, meter.textsRot.transform.localEulerAngles.x);
        Assert.Equal(100f, meter.levelOfHungry);
        Assert.Equal("T:99", meter.textT.text);
    }

    [Fact]
    public void HitTakesTenAndLevelsClamp()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        // A hit of 0.5 takes 10 from hunger, without waiting for a frame.
        GM.CurrentSceneSettings.OnPlayerTookDamage(0.5f);
        Assert.Equal(90f, meter.levelOfHungry);
        // Out-of-range values are pulled back into 0 to 100 on the next frame.
        meter.levelOfHungry = 150f;
        meter.levelOfThirsty = -5f;
        Run();
        Assert.Equal(100f, meter.levelOfHungry);
        Assert.Equal(0f, meter.levelOfThirsty);
    }

    [Fact]
    public void WellFedHealsAndGrantsThePowersOncePerSpell()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        // The stomach indicator is switched on directly so the test can see the well-fed state
        // switch it off.
        meter.hungryStomach.SetActive(true);
        Run(3);
        Assert.False(meter.hungryStomach.activeSelf);
        // The test expects health of 100.3 after three well-fed frames, and the three powers
        // granted as one use.
        Assert.Equal(100.3f, Rig.Body.Health, 3);
        Assert.Equal(new[] { PowerupType.Health, PowerupType.Regen, PowerupType.Speed }, Rig.Body.ActivePowers);
        Assert.Single(GM.CurrentSceneSettings.PowerupsUsed);
        // Dropping thirst to 80 for one frame and raising it to 95 starts a new spell, and the
        // three powers are granted again, making six.
        meter.levelOfThirsty = 80f;
        Run();
        meter.levelOfThirsty = 95f;
        Run();
        Assert.Equal(6, Rig.Body.ActivePowers.Count);
    }

    [Fact]
    public void EmptyLevelDrainsHealthAndDeathRefillsBoth()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        meter.levelOfThirsty = 0f;
        meter.levelOfHungry = 5f;
        // Empty thirst shows both indicators and drains health; after one frame the test expects
        // 99.9.
        Run();
        Assert.True(meter.heartBeat.activeSelf && meter.hungryStomach.activeSelf);
        Assert.Equal(99.9f, Rig.Body.Health, 3);
        // Zero health is counted as one death on the next frame, and thirst is refilled to 100.
        Rig.Body.Health = 0f;
        Run();
        Assert.Equal(1, Rig.Body.TimesKilled);
        Assert.Equal(100f, meter.levelOfThirsty, 1);
    }

    [Fact]
    public void CanOpensOnceAndIsEatenAtTheMouth()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        BeefCan can = Prefabs.Can();
        meter.levelOfHungry = 50f;
        // Turning the ring to 90 on z removes the ring's handle and, with the lid at 30, plays the
        // opening sound and shows the lid ring.
        Turn(can.ring, 0f, 0f, 90f);
        Turn(can.canLid, 30f);
        Run();
        Assert.False(can.ringMani.activeSelf);
        Assert.True(can.canOpen.isPlaying);
        Assert.True(can.lidRing.activeSelf);
        can.canOpen.Stop();
        // The stopped sound is not played again when the lid opens further, and at 70 the lid ring
        // is hidden.
        Turn(can.canLid, 70f);
        Run();
        Assert.False(can.canOpen.isPlaying);
        Assert.False(can.lidRing.activeSelf);
        // At 1.45 with the lid open, the can is eaten: its sound plays, hunger goes from 50 to
        // 150, thirst ends at 90 and the can is hidden.
        can.transform.position = new Vector3(0f, 1.45f, 0f);
        Run();
        Assert.True(can.canEat.isPlaying);
        Assert.Equal(150f, meter.levelOfHungry, 1);
        Assert.Equal(90f, meter.levelOfThirsty, 1);
        Assert.False(can.gameObject.activeSelf);
    }

    [Fact]
    public void CanIsNotEatenWithTheLidUnder45OrAwayFromTheMouth()
    {
        BeefCan can = Prefabs.Can();
        // A lid at 40 is too little even at 1.4, and 1.65 is too high even with the lid at 50.
        can.transform.position = new Vector3(0f, 1.4f, 0f);
        Turn(can.canLid, 40f);
        Run();
        can.transform.position = new Vector3(0f, 1.65f, 0f);
        Turn(can.canLid, 50f);
        Run();
        Assert.False(can.isEated);
        Assert.True(can.gameObject.activeSelf);
    }

    [Fact]
    public void BottleShakesOncePerRiseThenDrinksAtTheMouthAndPoursElsewhere()
    {
        HungryAndThirsty meter = Prefabs.Meter();
        WaterBottle bottle = Prefabs.Bottle();
        meter.levelOfThirsty = 50f;
        // Holding the weight forward for three frames gives one shake; it shakes again only after
        // returning to zero and rising again, making two.
        bottle.weightInWater.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        Run(3);
        bottle.weightInWater.transform.localPosition = Vector3.zero;
        Run();
        bottle.weightInWater.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        Run();
        Assert.Equal(2, SM.Played.Count(e => e == bottle.audEvent_Shake));
        Assert.Equal(100f, bottle.lquidLeft);
        bottle.dis.SetActive(true);
        // At the mouth with dis active, a frame drinks 0.5 of liquid and raises thirst by 1.
        bottle.transform.position = new Vector3(0f, 1.3f, 0f);
        Run();
        Assert.Equal(99.5f, bottle.lquidLeft);
        Assert.True(bottle.audioDrink.activeSelf);
        Assert.Equal(51f, meter.levelOfThirsty, 1);
        // Away from the mouth, a frame pours 1 of liquid, starting the water particles and pour
        // sound and stopping the drink sound.
        bottle.transform.position = new Vector3(1f, 1f, 1f);
        Run();
        Assert.Equal(98.5f, bottle.lquidLeft);
        Assert.True(bottle.psWater.isPlaying && bottle.audioPour.activeSelf && !bottle.audioDrink.activeSelf);
        bottle.transform.position = new Vector3(0f, 1.3f, 0f);
        Run();
        Assert.False(bottle.psWater.isPlaying || bottle.audioPour.activeSelf);
        // With dis inactive, all the water effects stay off.
        bottle.dis.SetActive(false);
        Run();
        Assert.False(bottle.psWater.isPlaying || bottle.audioPour.activeSelf || bottle.audioDrink.activeSelf);
    }

    [Fact]
    public void BottleHidesWhenEmptyAndAnEmptyBottleDoesNotShake()
    {
        WaterBottle bottle = Prefabs.Bottle();
        bottle.dis.SetActive(true);
        bottle.lquidLeft = 1f;
        // One unit left and dis active: a frame away from the mouth empties the bottle and hides
        // it.
        bottle.weightInWater.transform.localPosition = new Vector3(0f, 0f, 0.06f);
        Run();
        Assert.False(bottle.gameObject.activeSelf);
        bottle.lquidLeft = 0f;
        bottle.gameObject.SetActive(true);
        bottle.weightInWater.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        Run();
        // Empty means no sound has played across both frames, including the second one with the
        // bottle empty.
        Assert.Empty(SM.Played);
    }
}
