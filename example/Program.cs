// The program's start: plays the host for the survival meter, a can of beef and a water bottle,
// and prints the meter's text as it changes.
using System;
using FistVR;
using PrineRen;
using UnityEngine;

// Build must run first: it clears the engine's object list, so anything spawned before it would be
// lost, and it sets the GM statics and scene settings.
Rig.Build();
Vector3 mouth = new Vector3(0f, 1.4f, 0f);
HungryAndThirsty meter = Prefabs.Meter();
BeefCan can = Prefabs.Can();
WaterBottle bottle = Prefabs.Bottle();

string shown = null;
// Sixty frames of 0.02 s each run 1.2 s of game time.
for (int frame = 1; frame <= 60; frame++)
{
    if (frame == 5) { Console.WriteLine("The player is hit."); GM.CurrentSceneSettings.OnPlayerTookDamage(0.1f); }
    if (frame == 10) { Console.WriteLine("The can's ring is turned to 90."); can.ring.transform.localEulerAngles = new Vector3(0f, 0f, 90f); }
    if (frame == 15) { Console.WriteLine("Its lid is opened to 70."); can.canLid.transform.localEulerAngles = new Vector3(70f, 0f, 0f); }
    if (frame == 20) { Console.WriteLine("The can is brought to the mouth."); can.transform.position = mouth; }
    if (frame == 30)
    {
        Console.WriteLine("The bottle is opened and tipped at the mouth.");
        bottle.dis.SetActive(true);
        bottle.weightInWater.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        // No rotation is set, so the muzzle lands exactly at the mouth: (0, 1.4, 0) minus (0, 0.1,
        // 0) puts the bottle at (0, 1.3, 0).
        bottle.transform.position = mouth - bottle.bottleMuzzle.localPosition;
    }
    Engine.Frame(0.02f);
    string text = meter.textH.text + " " + meter.textT.text;
    // shown starts null and the joined text never is, so frame 1 always prints; after that a line
    // appears only when either text changes.
    if (text != shown) Console.WriteLine("frame " + frame + ": " + (shown = text));
}
Console.WriteLine("Can eaten: " + can.isEated + "; water left: " + bottle.lquidLeft);
