// The host's part, shared by the example and the tests: builds the player rig as the game would and
// loads objects as a prefab would.
using System;
using FistVR;
using UnityEngine;

public static class Rig
{
    public static FVRPlayerBody Body;
    public static FVRViveHand Left, Right;

    // A new scene: the player body with its head and two controllers, the movement manager, scene
    // settings with damage registered, and GM pointing at them.
    public static void Build()
    {
        Engine.Clear();
        SM.Played.Clear();
        Body = new GameObject("Player").AddComponent<FVRPlayerBody>();
        Body.Head = Child("Head", Body.gameObject, new Vector3(0f, 1.6f, 0f)).transform;
        Left = Child("Controller (left)", Body.gameObject, new Vector3(-0.3f, 1f, 0.3f)).AddComponent<FVRViveHand>();
        Right = Child("Controller (right)", Body.gameObject, new Vector3(0.3f, 1f, 0.3f)).AddComponent<FVRViveHand>();
        Left.OtherHand = Right;
        Right.OtherHand = Left;
        Body.LeftHand = Left.transform;
        Body.RightHand = Right.transform;
        GM.CurrentPlayerBody = Body;
        GM.CurrentMovementManager = new GameObject("MovementManager").AddComponent<FVRMovementManager>();
        GM.CurrentMovementManager.LeftHand = Left.transform;
        GM.CurrentMovementManager.RightHand = Right.transform;
        GM.CurrentSceneSettings = new GameObject("SceneSettings").AddComponent<FVRSceneSettings>();
        GM.CurrentSceneSettings.DoesDamageGetRegistered = true;
        new GameObject("GameManager").AddComponent<GM>();
    }

    public static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    // As a prefab loads: the component is added and wired while its object is inactive, and
    // Awake runs when the object turns active.
    public static T Spawn<T>(string name, Action<T> wire) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        wire(c);
        go.SetActive(true);
        return c;
    }
}
