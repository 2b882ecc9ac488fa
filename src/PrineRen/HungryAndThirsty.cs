/*
 * Keeps hunger and thirst levels between 0 and 100. Both fall every frame while the scene
 * registers damage, drop 10 each when the player is hit, and are raised by food. Update shows them
 * as H and T text and tilts the text when the left hand is near. While both levels are at least 90
 * it heals the player a little each frame and grants three powerups once per spell; when either
 * level reaches 0 it drains health. The damage event is subscribed in Awake and removed in
 * OnDestroy.
 */
using System;
using UnityEngine;
using FistVR;

namespace PrineRen
{
	public class HungryAndThirsty : MonoBehaviour
	{
		public GameObject textsRot;
		public TextMesh textH;
		public TextMesh textT;
		public PowerupType put;
		public PowerUpIntensity pui;
		public PowerUpDuration pud;
		public PowerupType put2;
		public PowerUpIntensity pui2;
		public PowerUpDuration pud2;
		public PowerupType put3;
		public PowerUpIntensity pui3;
		public PowerUpDuration pud3;
		public FVRPlayerBody pb;
		public GameObject hungryStomach;
		public GameObject heartBeat;
		public float levelOfThirsty = 100f;
		public float levelOfHungry = 100f;
		/// <summary>
		/// Latch so PowerUp runs once each time both levels reach 90; cleared when either level
		/// drops below 90.
		/// </summary>
		public bool isHealed = false;
		/// <summary>
		/// Taken from both levels every frame, not every second; Update switches it between
		/// valueDropRate1 when well fed and valueDropRate2 otherwise.
		/// </summary>
		public float valueDropRate = 0.005f;
		public float valueDropRate1 = 0.005f;
		public float valueDropRate2 = 0.001f;

		private void OnPlayerHit(float percentOfLife)
		{
			levelOfHungry -= 10f;
			levelOfThirsty -= 10f;
		}

		private void Awake()
		{
			GM.CurrentSceneSettings.PlayerTookDamageEvent += new FVRSceneSettings.PlayerTookDamage(OnPlayerHit);
		}

        private void Start()
        {
        }

        public void PowerUp(FVRPlayerBody playerBody)
        {
			GM.CurrentSceneSettings.OnPowerupUse(put);
			GM.CurrentPlayerBody.ActivatePower(put, pui, pud, false, false, -1f);
			GM.CurrentPlayerBody.ActivatePower(put2, pui2, pud2, false, false, -1f);
			GM.CurrentPlayerBody.ActivatePower(put3, pui3, pud3, false, false, -1f);
		}

		private void Update()
        {
			pb = UnityEngine.Object.FindObjectOfType<FVRPlayerBody>();
			textH.text = "H:" + (int)levelOfHungry;
			textT.text = "T:" + (int)levelOfThirsty;
			Vector3 leftHandPosition = GM.CurrentPlayerBody.LeftHand.transform.position;
			// Within 0.1 of the left hand the text is turned 90 degrees on X.
			if (Vector3.Distance(transform.position, leftHandPosition) <= 0.1f)
            {
				textsRot.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			}
			if (Vector3.Distance(transform.position, leftHandPosition) > 0.1f)
			{
				textsRot.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			}
			if (pb != null)
            {
				// At zero health the player is killed and both levels go back to 100.
				if (pb.Health <= 0)
                {
					pb.KillPlayer(true);
					levelOfHungry = 100f;
                    levelOfThirsty = 100f;
                }
				if (GM.CurrentSceneSettings.DoesDamageGetRegistered)
				{
					levelOfHungry -= valueDropRate;
					levelOfThirsty -= valueDropRate;
                }
                // While damage is not registered both levels stay at 100.
                if (!GM.CurrentSceneSettings.DoesDamageGetRegistered)
                {
					levelOfHungry = 100f;
					levelOfThirsty = 100f;
				}
                // Clamps run before the thresholds below, so a can that overfills, e.g. 70 plus
                // 100 hunger, reads 100.
                if (levelOfThirsty > 100f)
				{
					levelOfThirsty = 100f;
                }
                if (levelOfHungry > 100f)
				{
					levelOfHungry = 100f;
				}
                if (levelOfThirsty < 0f)
                {
					levelOfThirsty = 0f;
                }
                if (levelOfHungry < 0f)
				{
					levelOfHungry = 0f;
                }
                // Example: hunger 95 and thirst 92 hide both indicators, add 0.1 health per frame
                // and grant the powerups once. The non-short-circuit & gives the same result for
                // bools.
                if (levelOfThirsty >= 90f & levelOfHungry >= 90f)
                {
					hungryStomach.SetActive(false);
					heartBeat.SetActive(false);
					valueDropRate = valueDropRate1;
					pb.Health = pb.Health + 0.1f;
					if (!isHealed)
					{	
						PowerUp(pb);
						isHealed = true;
					}
                }
				if (levelOfHungry < 90f || levelOfThirsty < 90f)
                {
					valueDropRate = valueDropRate2;
					isHealed = false;
				}
                if (levelOfHungry < 10f)
                {
					hungryStomach.SetActive(true);
					isHealed = false;
				}
				if (levelOfThirsty < 10f)
				{
					heartBeat.SetActive(true);
					isHealed = false;
				}
				// At 0, health drops by 0.1 every frame on top of any drop from the other level.
				if (levelOfThirsty <= 0f)
				{
					valueDropRate = valueDropRate2;
					pb.Health = pb.Health- 0.1f;
					heartBeat.SetActive(true);
					isHealed = false;
				}
				if (levelOfHungry <= 0f)
				{
					valueDropRate = valueDropRate2;
					pb.Health = pb.Health - 0.1f;
					hungryStomach.SetActive(true);
					isHealed = false;
				}
				if (levelOfHungry >= 10f)
                {
					hungryStomach.SetActive(false);
				}
				if (levelOfThirsty >= 10f)
                {
					heartBeat.SetActive(false);
                }
				if (levelOfHungry > 10f)
                {
					hungryStomach.SetActive(false);
				}
				if (levelOfThirsty > 10f)
				{
					heartBeat.SetActive(false);
				}
			}
		}

		private void OnDestroy()
		{
			// Removal uses a new delegate for the same method; .NET matches delegates by target
			// and method, so this undoes the Awake subscription.
			GM.CurrentSceneSettings.PlayerTookDamageEvent -= new FVRSceneSettings.PlayerTookDamage(OnPlayerHit);
		}
	}
}
