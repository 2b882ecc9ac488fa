// The survival items and the hand models as their prefabs wire them, for the example and the tests.
using FistVR;
using PrineRen;
using UnityEngine;

public static class Prefabs
{
    /// <summary>
    /// Rig.Child parents the new object to the given one and sets its local position, so every part
    /// made here sits at its parent's local origin unless something moves it later.
    /// </summary>
    static GameObject Part(string name, GameObject parent) { return Rig.Child(name, parent, Vector3.zero); }

    public static HungryAndThirsty Meter()
    {
        // Rig.Spawn runs this lambda while the object is still inactive, so all the fields below
        // are set before Awake runs when Spawn activates it.
        return Rig.Spawn<HungryAndThirsty>("SurvivalMeter", m =>
        {
            m.transform.position = new Vector3(0f, 1f, 1f);
            // Both TextMeshes hang under textsRot, so turning that object turns both; Program
            // reads their text after each frame.
            m.textsRot = Part("Texts", m.gameObject);
            m.textH = Part("TextH", m.textsRot).AddComponent<TextMesh>();
            m.textT = Part("TextT", m.textsRot).AddComponent<TextMesh>();
            m.hungryStomach = Part("HungryStomach", m.gameObject);
            m.heartBeat = Part("HeartBeat", m.gameObject);
            m.put2 = PowerupType.Regen;
            m.put3 = PowerupType.Speed;
        });
    }

    public static BeefCan Can()
    {
        return Rig.Spawn<BeefCan>("BeefCan", c =>
        {
            c.transform.position = new Vector3(0.5f, 1f, 0.5f);
            c.thisStuff = c.gameObject;
            c.ring = Part("Ring", c.gameObject);
            c.ringMani = Part("RingManipulator", c.gameObject);
            c.canLid = Part("Lid", c.gameObject);
            // LidRing is a child of Lid rather than of the can, so it follows the lid when Program
            // turns canLid's local angles.
            c.lidRing = Part("LidRing", c.canLid);
            c.beef = Part("Beef", c.gameObject);
            c.canOpen = c.ring.AddComponent<AudioSource>();
            c.canEat = c.beef.AddComponent<AudioSource>();
            c.dry = 10f;
        });
    }

    public static WaterBottle Bottle()
    {
        return Rig.Spawn<WaterBottle>("WaterBottle", b =>
        {
            b.transform.position = new Vector3(-0.5f, 1f, 0.5f);
            b.thisStuff = b.gameObject;
            b.thisOBJ = b.gameObject.AddComponent<FVRPhysicalObject>();
            b.watterBottle = b.gameObject.AddComponent<Rigidbody>();
            // The muzzle is the only part placed off its parent's origin, 0.1 above the bottle;
            // Program subtracts this local position to bring the muzzle to the mouth.
            b.bottleMuzzle = Rig.Child("Muzzle", b.gameObject, new Vector3(0f, 0.1f, 0f)).transform;
            // The particle system sits on the muzzle object, so it shares the muzzle's position.
            b.psWater = b.bottleMuzzle.gameObject.AddComponent<ParticleSystem>();
            b.weightInWater = Part("WeightInWater", b.gameObject);
            b.dis = Part("CapOff", b.gameObject);
            // CapOff starts inactive; Program turns it on at frame 30, just before it tips the
            // bottle.
            b.dis.SetActive(false);
            b.audioPour = Part("AudioPour", b.gameObject);
            b.audioDrink = Part("AudioDrink", b.gameObject);
        });
    }

    // A hand model: its Animator sits on a child.
    static Transform Model(string name, GameObject parent)
    {
        GameObject model = Part(name, parent);
        Part("Hand", model).AddComponent<Animator>();
        // The model's own transform is returned, not its Hand child, so the two fields below hold
        // the model roots.
        return model.transform;
    }

    // HandFollowing is internal, so the prefab's object is returned.
    public static GameObject HandModels()
    {
        return Rig.Spawn<HandFollowing>("HandModels", h =>
        {
            h.handAnimaControName_Gun = "Gun";
            h.handAnimaControName_Mag = "Mag";
            h._ZuoShouWeiZhi = Model("LeftHandModel", h.gameObject);
            h._YouShouWeiZhi = Model("RightHandModel", h.gameObject);
        }).gameObject;
    }
}
