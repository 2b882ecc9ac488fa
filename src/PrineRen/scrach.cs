/*
 * Destroys Cracker DieTime seconds after Fire becomes active in the hierarchy, and shows Detonate
 * while Fire is active.
 */
using FistVR;
using OpenScripts2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PrineRen
{
    public class scrach : MonoBehaviour
    {
        public GameObject Fire;
        public GameObject Detonate;
        public GameObject Cracker;
        public float DieTime;

        void Start()
        {

        }

        public void KillMe()
        {
            Destroy(Cracker);
        }

        void Update()
        {
            if(Fire.activeInHierarchy == true)
            {
                Detonate.SetActive(true);
                // Scheduled again on every frame Fire stays active, so several KillMe calls may be
                // queued.
                Invoke("KillMe", DieTime);
            }
            else
            {
                Detonate.SetActive(false);
            }
        }
    }
}
