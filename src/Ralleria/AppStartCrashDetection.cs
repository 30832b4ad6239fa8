/*
 * Detects a crash during startup through a flag kept in PlayerPrefs. Awake raises Crashed if the
 * previous launch left the flag set, then sets it again and saves it. A realtime coroutine clears
 * the flag after WaitUntilStart seconds, so a launch that dies before then leaves it set for the
 * next run. Afterwards the component, or its whole object, is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Ralleria
{
    public class AppStartCrashDetection : SingletonBehaviour<AppStartCrashDetection>
    {
        public static bool IsCrashed
        {
            get => PlayerPrefs.GetInt("IsCrashed", 0) == 1;
            set => PlayerPrefs.SetInt("IsCrashed", value ? 1 : 0);
        }

        public float WaitUntilStart = 10f;
        private bool GameOpeningAfterrCrashed = false;
        public bool DestroyObjectAfterStart = false;

        public UnityEvent Crashed;
        
        protected override void Awake()
        {
            if (IsCrashed)
            {
                GameOpeningAfterrCrashed = true;
                Crashed.Invoke();
            }
            base.Awake();
            
            // The flag is saved at once so that it is already on disk if the process dies during
            // the wait.
            IsCrashed = true;
            PlayerPrefs.Save();

            StartCoroutine(WaitUntilStartCoro());
        }

        private void Start()
        {
            if (GameOpeningAfterrCrashed && IsCrashed)
            {
                Debug.LogWarning("----- Onceki Oyun Çökdüğü için Bazı özellikler Devre Dışı bırakıldı -----");
            }
        }

        private void OnApplicationQuit()
        {
        }


        IEnumerator WaitUntilStartCoro()
        {
            // A realtime wait still counts down when Time.timeScale is zero, for example while the
            // game is paused.
            yield return new WaitForSecondsRealtime(WaitUntilStart);

            if (!GameOpeningAfterrCrashed)
            {
                Debug.LogWarning("----- Tebrikler Oyun " + WaitUntilStart + " saniye sonunda ÇÖKMEDİ :D -----");
                IsCrashed = false;
                PlayerPrefs.Save();
            }
            else
            {
                Debug.LogWarning("----- Onceki seferde Coken Oyun Simdilik Acildi -----");
                IsCrashed = false;
                PlayerPrefs.Save();
            }

            if (DestroyObjectAfterStart)
                Destroy(gameObject);
            else
                Destroy(this);
        }
    }
}
