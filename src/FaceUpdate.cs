/*
 * Blends Animator layer 1 in and out as a face overlay. Holding the left mouse button sets the
 * layer weight to 1 immediately. Releasing it eases the weight back toward 0 by delayWeight each
 * frame.
 */
using UnityEngine;

public class FaceUpdate : MonoBehaviour
{
    //Used for overriding facial expressions in "Animator" components

    //Provides the array of all facial expressions
    public AnimationClip[] animations;

    //Access for your avatar's Animator component
    Animator anim;

    //Adds a delay for smoothing
    public float delayWeight;

    //Stores the currently playing face animation
    float current = 0f;

    void Start()
    {
        //Gets the Animator component
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // Example: with delayWeight 0.1 the weight falls 1, 0.9, 0.81, 0.729 per frame; the speed
        // depends on frame rate, and a value of 0 freezes the weight.
        if (Input.GetMouseButton(0))
        {
            //Sets the current face animation to 1
            current = 1.0f;
        }
        else
        {
            //Sets the current face animation to Zero
            current = Mathf.Lerp(current, 0.0f, delayWeight);
        }
        // The Animator must have a layer at index 1 for this to affect anything.
        anim.SetLayerWeight(1, current);
    }
}
