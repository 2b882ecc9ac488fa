/*
 * Shows Comp or Comp2, never both, depending on Rot's local pitch.
 */
using FistVR;

using UnityEngine;

namespace PrineRen
{
	public class control_component : MonoBehaviour
	{
		public GameObject Comp;
		public GameObject Comp2;
		public GameObject Rot;
		// Start is called before the first frame update
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
			// localEulerAngles reports 0 to 360, so a pitch of -10° reads as 350 and also selects
			// Comp2.
			if(Rot.transform.localEulerAngles.x >= 45f)
			{
				Comp.SetActive(false);
				Comp2.SetActive(true);
			}
			else
			{
				Comp.SetActive(true);
				Comp2.SetActive(false);
			}
		}
	}
}
