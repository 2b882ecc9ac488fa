/*
 * Runs a held syringe through three stages. First it is bitten open near the player's mouth, then
 * it throws a spat piece after a short random delay, and finally it grants a configured power-up
 * when brought to the head. CState holds the stage and also picks which renderer is visible.
 * UpdateInteraction does the bite while the item is held. FVRUpdate runs the spit countdown and
 * the powder shedding. Update tests head range every frame and calls PowerUp once, only after the
 * bite.
 */
using System;
using System.Collections.Generic;

using BepInEx;

using FistVR;
using HarmonyLib;
using UnityEngine;

using Valve.VR;

namespace PrineRen
{
    public class Syringe : FVRFireArmAttachment
    {
		/// <summary>
		/// Indexed by the state's underlying integer value, so each list slot must match the state
		/// it should show.
		/// </summary>
		public List<Renderer> Rends;

		public FlintlockPaperCartridge.CartridgeState CState;

		public AudioEvent AudEvent_Bite;

		public AudioEvent AudEvent_Tap;

		public Transform PowderSpawnPoint;

		public GameObject PowderPrefab;

		public GameObject BitPart;

		public AudioEvent AudEvent_Spit;

		public GameObject Splode;

		[NonSerialized]
		public bool m_isDestroyed;

		[NonSerialized]
		public bool m_tickingDownToSpit;

		[NonSerialized]
		public float m_tickDownToSpit = 0.2f;

		/// <summary>
		/// Starts at 1 so the first powder chunk can spawn at once; reset to 0 after each chunk, so
		/// chunks come at least 0.04 s apart.
		/// </summary>
		[NonSerialized]
		public float timeSinceSpawn = 1f;

		public int numPowderChunksLeft = 20;
        public PowerupType put;
		public PowerUpIntensity pui;
		public PowerUpDuration pud;
		public AudioEvent AudEvent_DIng;

		public FVRPhysicalObject PenObject;
		public KillAfter ka;
		/// <summary>
		/// Set when closer than 0.15 m and cleared only at 0.19 m or more, so hovering near the
		/// edge cannot retrigger.
		/// </summary>
		public bool isAlreadyInHeadRange = false;
		public bool isUsed = false;

		public enum CartridgeState
		{
			Whole,
			BitOpen,
			Jammed
		}

		/// <summary>
		/// Enables only the renderer whose index equals the state's value; a state past the list's
		/// end leaves every renderer off.
		/// </summary>
		public void SetRenderer(FlintlockPaperCartridge.CartridgeState s)
		{
			for (int i = 0; i < Rends.Count; i++)
			{
				if (s == (FlintlockPaperCartridge.CartridgeState)i)
				{
					Rends[i].enabled = true;
				}
				else
				{
					Rends[i].enabled = false;
				}
			}
		}

		public override void Awake()
		{
			base.Awake();
			SetRenderer(CState);
		}

		public override void UpdateInteraction(FVRViveHand hand)
		{
			base.UpdateInteraction(hand);
			if (CState == FlintlockPaperCartridge.CartridgeState.Whole)
			{
				// The bite point is 0.2 m below the head along the head's own up axis; since this
				// runs only while Whole, the bite happens once.
				Vector3 mouthPosition = GM.CurrentPlayerBody.Head.transform.position + GM.CurrentPlayerBody.Head.transform.up * -0.2f;
				if (Vector3.Distance(base.transform.position, mouthPosition) < 0.15f)
				{
					SM.PlayGenericSound(AudEvent_Bite, base.transform.position);
					CState = FlintlockPaperCartridge.CartridgeState.BitOpen;
					SetRenderer(CState);
					m_tickingDownToSpit = true;
					m_tickDownToSpit = UnityEngine.Random.Range(0.3f, 0.6f);
				}
			}
		}

		public override void FVRUpdate()
		{
			base.FVRUpdate();
			if (timeSinceSpawn < 1f)
			{
				timeSinceSpawn += Time.deltaTime;
			}
			if (m_tickingDownToSpit)
			{
				m_tickDownToSpit -= Time.deltaTime;
				if (m_tickDownToSpit <= 0f)
				{
					m_tickingDownToSpit = false;
					Vector3 mouthPosition = GM.CurrentPlayerBody.Head.transform.position + GM.CurrentPlayerBody.Head.transform.up * -0.2f;
					SM.PlayGenericSound(AudEvent_Spit, mouthPosition);
					GameObject bit = UnityEngine.Object.Instantiate(BitPart, mouthPosition, UnityEngine.Random.rotation);
					Rigidbody bitRigid = bit.GetComponent<Rigidbody>();
					// Throws forward at 2 to 4 m/s, plus a random unit-length drift so each spit
					// scatters.
					bitRigid.velocity = GM.CurrentPlayerBody.Head.forward * UnityEngine.Random.Range(2f, 4f) + UnityEngine.Random.onUnitSphere;
					bitRigid.angularVelocity = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(1f, 5f);
				}
			}
			if (CState == FlintlockPaperCartridge.CartridgeState.BitOpen)
			{
				// An angle over 120° means the end opposite forward points more than 30° below
				// horizontal, i.e. the open end is tipped down.
				float tipAngle = Vector3.Angle(-base.transform.forward, Vector3.up);
				if (tipAngle > 120f && numPowderChunksLeft > 0 && timeSinceSpawn > 0.04f)
				{
					numPowderChunksLeft--;
					timeSinceSpawn = 0f;
					UnityEngine.Object.Instantiate(PowderPrefab, PowderSpawnPoint.position, UnityEngine.Random.rotation);
				}
			}
		}

		void Update()
		{
			// Measured to a point 0.1 m below the head in world space, not along the head's up
			// axis as in the bite test.
			float headDistance = Vector3.Distance(transform.position, GM.CurrentPlayerBody.Head.transform.position + Vector3.up * -0.1f);
			if (headDistance >= 0.19)
			{
				isAlreadyInHeadRange = false;
			}
			if (headDistance < 0.15)
			{
				if (!isAlreadyInHeadRange)
				{
					if (CState == FlintlockPaperCartridge.CartridgeState.BitOpen && !isUsed)
					{
						// PowerUp does not use its hand argument.
						PowerUp(this.PenObject.m_hand);
						Console.Write("Yummy");
						isUsed = true;

					}
				}
				isAlreadyInHeadRange = true;
			}
		}

		public void PowerUp(FVRViveHand hand)
		{
			SM.PlayCoreSound(FVRPooledAudioType.NPCVoice, AudEvent_DIng, transform.position);
			GM.CurrentSceneSettings.OnPowerupUse(put);
			GM.CurrentPlayerBody.ActivatePower(put, pui, pud, false, false, -1f);
			ka.enabled = true;
		}
	}
}
