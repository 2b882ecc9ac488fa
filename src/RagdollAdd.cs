/*
 * A component whose Start and Update do nothing; adding it only marks the object with this type.
 */
using HarmonyLib;
using FistVR;
using UnityEngine;
using Valve.VR.Extras;
using Valve.VR;
using System.IO.Compression;
using BepInEx.Logging;
using BepInEx;
using Sodalite.ModPanel;
using OtherLoader;
using Sodalite.UiWidgets;
using RootMotion.Dynamics;

public class RagdollAdd : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
