// Stands in for the Facebook SDK for Unity (Facebook.Unity): Init answers inside the call; app
// activations and app events (after Init) are kept in AppEvents and printed. A player is logged in only when
// the host sets AccessToken.CurrentAccessToken.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }
        public string UserId { get; }
        public AccessToken(string userId) { UserId = userId; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        /// <summary> "ActivateApp" for each activation, the event name for each app event. </summary>
        public static readonly List<string> AppEvents = new List<string>();

        /// <summary> A fresh install for the next run (the host resets between tests). </summary>
        public static void Reset()
        {
            IsInitialized = false;
            AppEvents.Clear();
            AccessToken.CurrentAccessToken = null;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[FB] Initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Record("ActivateApp");

        public static void LogAppEvent(string logEvent) => Record(logEvent);

        static void Record(string e)
        {
            if (!IsInitialized)
            {
                Debug.LogError("[FB] Not initialized, event lost: " + e);
                return;
            }
            AppEvents.Add(e);
            Debug.Log("[FB] App event " + e);
        }
    }
}
