// The shared scene helper: each test starts in a new scene with the example's player rig, makes
// objects and runs frames through the stand-in engine's loop.
using System;
using FistVR;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    protected Scene() { Rig.Build(); }

    protected static GameObject Go(string name = "part", GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        return Rig.Child(name, parent, new Vector3(x, y, z));
    }

    protected static T Make<T>(Action<T> wire) where T : Component { return Rig.Spawn(typeof(T).Name, wire); }

    protected static void Turn(GameObject g, float x, float y = 0f, float z = 0f) { g.transform.localEulerAngles = new Vector3(x, y, z); }

    // Put into a quickbelt slot the way the game does: grabbed, then let go into the slot.
    protected static FVRQuickBeltSlot Slot(FVRPhysicalObject item, bool player = true)
    {
        FVRQuickBeltSlot slot = Go("slot").AddComponent<FVRQuickBeltSlot>();
        slot.IsPlayer = player;
        item.BeginInteraction(Rig.Right);
        item.EndInteractionIntoInventorySlot(Rig.Right, slot);
        return slot;
    }

    protected static void Run(int frames = 1, float deltaTime = 0.02f)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(deltaTime);
    }
}
