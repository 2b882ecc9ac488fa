// Stand-in for the game's interaction layer (FistVR), not the game's code: hands, grabbable and
// physical objects, quickbelt slots, attachments and their mounts, firearms and the props src/
// touches, each holding the state the game would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
    public struct HandInput
    {
        public bool IsGrabbing;
    }

    public class FVRViveHand : MonoBehaviour
    {
        public FVRViveHand OtherHand;
        public FVRInteractiveObject m_currentInteractable;
        public HandInput Input;
        public FVRInteractiveObject CurrentInteractable { get { return m_currentInteractable; } set { m_currentInteractable = value; } }
        public void ForceSetInteractable(FVRInteractiveObject obj) { m_currentInteractable = obj; }
    }

    public class FVRInteractiveObject : MonoBehaviour
    {
        public bool m_isHeld;
        public FVRViveHand m_hand;
        public Transform PoseOverride_Touch;
        public bool IsHeld { get { return m_isHeld; } }

        public virtual void Awake() { }

        // Held by that hand, which now holds it.
        public virtual void BeginInteraction(FVRViveHand hand)
        {
            m_isHeld = true;
            m_hand = hand;
            hand.m_currentInteractable = this;
        }

        public virtual void EndInteraction(FVRViveHand hand)
        {
            m_isHeld = false;
            m_hand = null;
            if (hand.m_currentInteractable == this) hand.m_currentInteractable = null;
        }

        public virtual void UpdateInteraction(FVRViveHand hand) { }
        public virtual void FVRUpdate() { }
    }

    public class FVRQuickBeltSlot : MonoBehaviour
    {
        public enum QuickbeltSlotType { Standard, Large }
        public bool IsPlayer;
    }

    public class FVRPhysicalObject : FVRInteractiveObject
    {
        public float MoveIntensity = 1f, RotIntensity = 1f;
        public bool UseGripRotInterp;
        public FVRQuickBeltSlot m_quickbeltSlot;
        public FVRQuickBeltSlot.QuickbeltSlotType QBSlotType;
        public FVRQuickBeltSlot QuickbeltSlot { get { return m_quickbeltSlot; } }
        public Rigidbody RootRigidbody { get { return GetComponent<Rigidbody>(); } }

        // Grabbing takes it out of its slot.
        public override void BeginInteraction(FVRViveHand hand)
        {
            m_quickbeltSlot = null;
            base.BeginInteraction(hand);
        }

        public virtual void EndInteractionIntoInventorySlot(FVRViveHand hand, FVRQuickBeltSlot slot)
        {
            EndInteraction(hand);
            // Only the slot is recorded and the object is not moved into it, unlike the game,
            // which seats it in the slot.
            m_quickbeltSlot = slot;
        }

        public virtual void OnCollisionEnter(Collision col) { }
    }

    public class FVRFireArmAttachmentInterface : FVRInteractiveObject { }
    public class SuppressorInterface : FVRFireArmAttachmentInterface { }

    public class FVRFireArmAttachmentMount : MonoBehaviour
    {
        public List<FVRFireArmAttachment> AttachmentsList = new List<FVRFireArmAttachment>();
        public GameObject EnableOnHover;
        public FVRPhysicalObject MyObject;
        public void DeRegisterAttachment(FVRFireArmAttachment attachment) { AttachmentsList.Remove(attachment); }
        public bool HasAttachmentsOnIt() { return AttachmentsList.Count > 0; }
    }

    public class FVRFireArmAttachment : FVRPhysicalObject
    {
        public FVRFireArmAttachmentMount curMount;
        public FVRFireArmAttachmentInterface AttachmentInterface;

        // The game's way to mount one: it joins the mount's list and its interface turns active.
        public void AttachToMount(FVRFireArmAttachmentMount mount)
        {
            // The attachment is neither moved nor parented to the mount here, unlike the game,
            // which places it on the mount.
            curMount = mount;
            mount.AttachmentsList.Add(this);
            if (AttachmentInterface != null) AttachmentInterface.enabled = true;
        }

        public void DetachFromMount()
        {
            if (curMount != null) curMount.AttachmentsList.Remove(this);
            curMount = null;
            if (AttachmentInterface != null) AttachmentInterface.enabled = false;
        }
    }

    public class Suppressor : FVRFireArmAttachment { }
    public class MuzzleBrake : FVRFireArmAttachment { }

    public class FVRFireArmMagazine : FVRPhysicalObject { }

    public class FVRFireArm : FVRPhysicalObject
    {
        public FVRFireArmMagazine Magazine;
        /// <summary>
        /// Only clears the reference and leaves the magazine object where it is, unlike the game,
        /// which ejects it from the gun.
        /// </summary>
        public void EjectMag() { Magazine = null; }
    }

    public class FVRFoldingStockYAxis : FVRInteractiveObject { }

    public class FVRHandGrabPoint : FVRInteractiveObject
    {
        public FVRHandGrabPoint ConnectedGrabPoint_Base, ConnectedGrabPoint_End;
    }

    public class FlintlockPaperCartridge : FVRPhysicalObject
    {
        public enum CartridgeState { Whole, BitOpen }
    }

    public class SosigLink : MonoBehaviour { }
    public class SosigWeapon : MonoBehaviour { }
    public class KillAfter : MonoBehaviour { }

    public class LAPD2019Laser : MonoBehaviour
    {
        public bool IsOn { get; private set; }
        public void TurnOn() { IsOn = true; }
        public void TurnOff() { IsOn = false; }
    }

    public class ReactiveSteelTarget : MonoBehaviour
    {
        public int HitSoundsPlayed;
        public void PlayHitSound(float volume) { HitSoundsPlayed++; }
    }

    [Serializable]
    public class Damage
    {
        public enum DamageClass { Environment, Projectile, Explosive, Melee }
        public DamageClass Class;
        public float Dam_TotalKinetic;
    }
}
