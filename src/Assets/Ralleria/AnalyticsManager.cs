/*
 * Sends game events to Unity Analytics and Firebase, and starts the Facebook SDK. Start registers
 * debug console commands, subscribes to scene loads, pushes the serialized on/off flag to the
 * SDKs, initialises Facebook and logs an app-open event. Every Log overload funnels into the array
 * version, which builds one payload per platform from index-paired names and values. Pending Unity
 * events are flushed when the app quits or is paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

using Firebase;
using Firebase.Analytics;
using Facebook.Unity;

using Ralleria;

namespace Assets.Ralleria
{
    public class AnalyticsManager : SingletonBehaviour<AnalyticsManager>
    {
        #region Fields
        /// <summary>
        ///   <para>Last Loaded Scene in loading</para>
        /// </summary>
        public string LastLoadedScene;

        /// <summary>
        ///   <para>Toggle Analytics</para>
        /// </summary>
        [SerializeField]
        private bool activated = true;

        /// <summary>
        /// Setting this pushes the flag to Unity Analytics (events and device stats) and to
        /// Firebase collection, so both platforms follow it; the getter only returns the field.
        /// </summary>
        public bool Activated
        {
            get => activated;
            set
            {
                activated = value;
                Analytics.enabled = activated;
                Analytics.deviceStatsEnabled = activated;

                FirebaseAnalytics.SetAnalyticsCollectionEnabled(activated);

                Debug.Log(value ? "[ANALYTIC] Analytics Enabled" : "Analytics Disabled");
            }
        }

        public List<string> parmeters = new List<string>();
        #endregion
        void Start()
        {
            base.Awake();
            // The "analytic" console command toggles through the property, so both platforms
            // switch together rather than just the field.
            CConsole.ActionsNoArg.Add("analytic", () =>
                      {
                          Activated = !Activated;
                      });
            CConsole.ActionsNoArg.Add("cheat", () =>
                      {
                          UIPanels.Instance.Cheat.gameObject.SetActive(true);
                      });

            CConsole.ActionsNoArg.Add("intro", () =>
            {
                Intro.AlreadyWatched = false;
                UIPanels.Instance.IntroRootObject.SetActive(true);
                UIPanels.Instance.MenuRootObject.SetActive(false);
                Intro.Instance.Start();
            });

            CConsole.ActionsNoArg.Add("ram", () =>
                      {
                          CConsole.Log("TotalAllocatedMemory:" + UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong());
                          CConsole.Log("TotalReservedMemory:" + UnityEngine.Profiling.Profiler.GetTotalReservedMemoryLong());
                      });


            // From here on, every scene load runs OnSceneLoaded and sends a level event.
            SceneManager.sceneLoaded += OnSceneLoaded;

            // Assigning the field back through the property applies the serialized value to both
            // SDKs at startup; changing the field alone would not reach them.
            Activated = activated;


            // ActivateApp and the ActivatedApp event run only inside the callback, i.e. after
            // Facebook init completes; no second callback is passed.
            FB.Init(() =>
                {
                    FB.ActivateApp();
                    FB.LogAppEvent(Facebook.Unity.AppEventName.ActivatedApp);
                    CConsole.Log("Facebook.Unity.FB.Init " + FB.IsInitialized, Color.blue);
                },
                null);

            #region Firebase

            // The app-open event carries Database.Instance.first converted to a string under the
            // parameter "IsFirst".
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen, "IsFirst", Database.Instance.first.ToString());

            #endregion
        }

        #region EventHandling

        /// <summary>
        ///   <para>EventHandler for loadingScene</para>
        /// </summary>
        /// <param name="aScene">Scene to be loaded</param>
        /// <param name="aMode">Single or Additive</param>
        private void OnSceneLoaded(Scene aScene, LoadSceneMode aMode)
        {
            // The level name is read from the "LoadingLevel" PlayerPrefs key, not from aScene, so
            // it reflects whatever was stored there before the load.
            var levelToLoad = PlayerPrefs.GetString("LoadingLevel");
            LastLoadedScene = levelToLoad;

            #region Firebase

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.ParameterLevelName, "Name", levelToLoad);

            #endregion

            #region Unity

            Analytics.CustomEvent("LevelLoaded",
                new Dictionary<string, object> { { "Name", levelToLoad } });

            #endregion

        }
        #endregion

        #region Log

        /// <summary> 
        ///  <para>Log name of the event to both platfroms</para>
        /// </summary>
        /// <param name="key">name of the event</param>
        public void Log(string key) => Log(key, new string[0], new object[0]);

        /// <summary> 
        ///  <para>Log name of the event to both platform with a custom object parameter</para>
        /// </summary>
        /// <param name="key">name of the event</param>
        /// <param name="name">name of the parameter</param>
        /// <param name="value">value of the parameter</param>
        public void Log(string key, string name, object value) => Log(key, new string[] { name }, new object[] { value });
        /// <summary> 
        ///  <para>Log name of the event to both platform with custom object parameters</para>
        /// </summary>
        /// <param name="key">name of the event</param>
        /// <param name="names">names of the parameters</param>
        /// <param name="values">values of the parameters</param>
        public void Log(string key, string[] names, object[] values)
        {
            try
            {
                #region Unity
                Dictionary<string, object> dictionary = new Dictionary<string, object>();


                // Names and values are paired by index, so values must be at least as long as
                // names, and extra values are ignored. A repeated name, e.g. {"a","a"}, makes
                // Dictionary.Add throw; the catch below then logs the error and neither platform
                // receives the event.
                for (int i = 0; i < names.Length; i++)
                {
                    dictionary.Add(names[i], values[i]);
                }

                Analytics.CustomEvent(key, dictionary);
                #endregion


                #region Firebase

                Parameter[] parameters = new Parameter[names.Length];

                for (int i = 0; i < names.Length; i++)
                {
                    // Firebase receives every value as its ToString() text, while Unity keeps the
                    // original objects.
                    parameters[i] = new Parameter(names[i], values[i].ToString());
                }

                FirebaseAnalytics.LogEvent(key, parameters);

                #endregion

            }
            catch (Exception e)
            {
                Debug.LogError("[ANALYTIC] " + e.Message + e.StackTrace);
            }

            // This runs after the try/catch, so the event is echoed to the console even when
            // sending it failed.
            CConsole.Log("[ANALYTIC] Log " + key + ": " + Utils.ToJson(names, false) + " :" + Utils.ToJson(values, false), Color.cyan);
        }
        #endregion
        #region Events

        void OnApplicationQuit()
        {
            Analytics.FlushEvents();
        }
        void OnApplicationPause(bool pause)
        {
            // Flushing happens only on pause, not on resume.
            if (pause)
                Analytics.FlushEvents();
        }


        #endregion

    }

}
