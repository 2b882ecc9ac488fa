/*
 * Makes a can edible. Turning ring to 85 degrees on Z opens it once and plays a sound, and the
 * lid's X angle shows lidRing below 60. Once the lid is past 45, bringing the can within 0.2 of a
 * point 0.2 along the head's down axis eats it once. Eating adds refill to hunger and removes dry
 * from thirst on the HungryAndThirsty found at Start, then hides the can.
 */
using System;
using UnityEngine;
using FistVR;
namespace PrineRen
{
	public class BeefCan : MonoBehaviour
	{
		public HungryAndThirsty hAt;
		public GameObject thisStuff;
		public GameObject ringMani;
		public GameObject ring;
		public GameObject lidRing;
		public GameObject canLid;
		public GameObject beef;
		public AudioSource canEat;
		public AudioSource canOpen;
		public float dry = 0f;
		public float refill = 100f;
		public bool isEated = false;
		public bool isCanOpened = false;

		private void Start()
		{
			hAt = UnityEngine.Object.FindObjectOfType<HungryAndThirsty>();
		}

		private void Update()
		{
			{
				if (ring.transform.localEulerAngles.z >= 85)
                {
					ringMani.SetActive(false);
					if (!isCanOpened)
					{
                        canOpen.Play();
						isCanOpened = true;
					}
				}
				if (canLid.transform.localEulerAngles.x < 60)
				{
					lidRing.SetActive(true);
				}
				if (canLid.transform.localEulerAngles.x >= 60)
				{
					lidRing.SetActive(false);
				}
				if (canLid.transform.localEulerAngles.x > 45)
				{
					Vector3 mouthPosition = GM.CurrentPlayerBody.Head.transform.position + GM.CurrentPlayerBody.Head.transform.up * -0.2f;
					if (Vector3.Distance(transform.position, mouthPosition) <= 0.2f)
					{
						if (!isEated)
                        {
							canEat.Play();
							if (hAt != null)
							{
								// No clamping here; HungryAndThirsty caps both levels to 0..100 in
								// its next Update.
								hAt.levelOfHungry = hAt.levelOfHungry + refill;
								hAt.levelOfThirsty = hAt.levelOfThirsty - dry;
							}
							isEated = true;
                        }
                        if (isEated)
                        {
							beef.SetActive(false);
							thisStuff.SetActive(false);
						}
					}
				}
			}
        }
    }
}
