/*
 * Keeps Comp active each frame unless Rot's local yaw passes both nested checks, which hides it
 * for that frame.
 */
using FistVR;

using UnityEngine;

namespace PrineRen
{
	public class controll_component : MonoBehaviour
	{
		public GameObject Comp;
		public GameObject Rot;

		// Start is called before the first frame update
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
			if (Rot.transform.localEulerAngles.y > 10f) if (Rot.transform.localEulerAngles.y < 350f)
				{
					Comp.SetActive(false);
					return;
				}
			Comp.SetActive(true);
		}
	}
}
