/*
 * Sets the static AppStarted flag when this singleton starts and clears it when the application
 * quits.
 */
using UnityEngine;

namespace Ralleria.Managers
{
    public class GameManager : SingletonBehaviour<GameManager>
    {
        public static bool AppStarted = false;

        void Start()
        {
            AppStarted = true;
        }

        private void OnApplicationQuit()
        {
            AppStarted = false;
        }
    }
}
