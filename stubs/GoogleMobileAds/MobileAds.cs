// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api): start-up, ad requests, sizes and
// positions. Loads answer inside the call: loaded, or failed while the device is offline.
// Every ad actually put on screen is recorded in Displayed, not drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId;
        /// <summary> What was put on screen, in order: "Banner show unit", "Banner hide unit", "Interstitial unit", "Rewarded unit". </summary>
        public static readonly List<string> Displayed = new List<string>();

        /// <summary> A fresh install for the next run (the host resets between tests). </summary>
        public static void Reset()
        {
            AppId = null;
            Displayed.Clear();
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }

        public static void Initialize(string appId)
        {
            AppId = appId;
            Debug.Log("[GMA] Initialized " + appId);
        }

        internal static void Display(string what)
        {
            Displayed.Add(what);
            Debug.Log("[GMA] " + what);
        }

        /// <summary> Answers a load request: the failure message while offline, otherwise null. </summary>
        internal static string Fetch()
        {
            return Application.internetReachability == NetworkReachability.NotReachable ? "Network Error" : null;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    /// <summary> Custom native template ad handed over by CustomNativeEventArgs; never loaded here. </summary>
    public class CustomNativeTemplateAd { }
}
