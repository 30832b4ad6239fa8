/*
 * Base MonoBehaviour for an ads plugin. The public Show, Hide and Load methods log the attempt,
 * check AdsDisabled where they need to, and then call the abstract FromPlugin methods that a
 * subclass supplies. Each instance adds itself to AdsManager.Modules in Awake and removes itself
 * in OnDestroy. Subclasses call the protected load-failed handlers, which use Invoke to run the
 * matching public Load method after its retry delay. Log drops repeats of an ad type's last event.
 */
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Ralleria
{
    /// <summary>
    /// Base for mobile ads plugins.
    /// just attach it, set up keys and display banners with:
    /// ShowBanner();
    /// </summary>
    public abstract class AdsModule : MonoBehaviour, IAdsModule
    {
        public bool LogEveryting = true;

        public bool ShowBannerOnStart = true;

        public string AndroidAppID;

        public string AndroidBannerUnitId;
        public string AndroidIntersUnitId;
        public string AndroidRewardUnitId;

        [Space]
        public string IosAppID;

        public string IosBannerUnitId;
        public string IosIntersUnitId;
        public string IosRewardUnitId;

        [Space]
        public bool TestMode;

        /// <summary>
        /// A positive value gives one reload for each ShowBanner call, not a repeating one. For
        /// example, 30 reloads the banner 30 s after it is shown, then shows it again
        /// BannerLoadTryAgainSeconds later.
        /// </summary>
        public float BannerRefreshSeconds = -1; // <= 0, dont refresh
        /// <summary>
        /// Used as the retry delay after a failed banner load, and as the wait between reload and
        /// re-show in RefreshBannerCoRo.
        /// </summary>
        public float BannerLoadTryAgainSeconds = 3;
        public float IntersLoadTryAgainSeconds = 3;
        public float RewardLoadTryAgainSeconds = 3;

        /// <summary>
        /// ShowBanner sets this and HideBanner clears it. RefreshBannerCoRo checks it after each
        /// wait, so a banner hidden in the meantime is neither reloaded nor shown again.
        /// </summary>
        protected bool IsBannerShowing;

        protected bool BannerLoadWaiting;
        protected bool IntersLoadWaiting;
        protected bool RewardLoadWaiting;

        public bool AdsDisabled => !Database.Instance.ADSEnabled;

        public UnityEvent OnRewarded;
        UnityEvent IAdsModule.OnRewarded => OnRewarded;

        protected void Awake()
        {
            // Pairs with the Remove in OnDestroy, so a destroyed module leaves the shared
            // collection.
            AdsManager.Modules.Add(this);
        }

        void OnDestroy()
        {
            AdsManager.Modules.Remove(this);
        }

        public void ShowBanner()
        {
            Log(AdType.Banner, AdEventType.TryShow);
            if (AdsDisabled)
            {
                Debug.Log(AdsPreLog + "Disabled");
                return;
            }
            IsBannerShowing = true;
            // Every call starts its own coroutine, so several quick ShowBanner calls each schedule
            // a separate refresh.
            StartCoroutine(RefreshBannerCoRo());
            ShowBannerFromPlugin();
        }

        IEnumerator RefreshBannerCoRo()
        {
            if (BannerRefreshSeconds <= 0) yield break;

            yield return new WaitForSecondsRealtime(BannerRefreshSeconds);

            if (IsBannerShowing)
            {
                LoadBannerFromPlugin();
                yield return new WaitForSecondsRealtime(BannerLoadTryAgainSeconds);
                if (IsBannerShowing)
                    ShowBannerFromPlugin();
            }
        }

        public void HideBanner()
        {
            Log(AdType.Banner, AdEventType.TryHide);
            IsBannerShowing = false;
            HideBannerFromPlugin();
        }

        public void ShowInters()
        {
            Log(AdType.Inters, AdEventType.TryShow);
            if (AdsDisabled)
            {
                Debug.Log(AdsPreLog + "Disabled");
                return;
            }
            ShowIntersFromPlugin();
        }

        /// <summary>
        /// Unlike ShowBanner and ShowInters, this does not check AdsDisabled.
        /// </summary>
        public void ShowReward()
        {
            Log(AdType.Reward, AdEventType.TryShow);
            ShowRewardFromPlugin();
        }

        public void LoadBanner() {
            Log(AdType.Banner, AdEventType.TryLoad);
            LoadBannerFromPlugin();
        }

        public void LoadInters() {
            Log(AdType.Inters, AdEventType.TryLoad);
            LoadIntersFromPlugin();
        }

        public void LoadReward() {
            Log(AdType.Reward, AdEventType.TryLoad);
            LoadRewardFromPlugin();
        }

        public abstract bool ShowBannerFromPlugin();
        public abstract bool HideBannerFromPlugin();
        public abstract bool ShowIntersFromPlugin();
        public abstract bool ShowRewardFromPlugin();
        public abstract bool LoadBannerFromPlugin();
        public abstract bool LoadIntersFromPlugin();
        public abstract bool LoadRewardFromPlugin();

        protected virtual void OnBannerLoadFailed()
        {
            if (!AdsDisabled)
                Invoke(nameof(LoadBanner), BannerLoadTryAgainSeconds);
            else
                Debug.LogWarning(AdsPreLog + "\t LoadBanner Canceled due to AdsDisabled");
        }
        protected virtual void OnIntersLoadFailed()
        {
            if(!AdsDisabled)
                Invoke(nameof(LoadInters), IntersLoadTryAgainSeconds);
            else
                Debug.LogWarning(AdsPreLog + "\t LoadInters Canceled due to AdsDisabled");
        }
        /// <summary>
        /// Unlike the banner and interstitial handlers, this retries even when AdsDisabled is true.
        /// </summary>
        protected virtual void OnRewardLoadFailed()
        {
            Invoke(nameof(LoadReward), RewardLoadTryAgainSeconds);
        }

        protected Dictionary<AdType, AdEventType> lastLogs = new Dictionary<AdType, AdEventType>();
        public virtual string AdsPreLog => "[ADS] ";
        /// <summary>
        /// Returns with no output while the device has no network. For each ad type, an event equal
        /// to the last recorded one is dropped: Banner TryShow twice in a row logs once, while
        /// TryShow, TryHide, TryShow logs all three.
        /// </summary>
        protected virtual void Log(AdType adType, AdEventType eventType, params string[] more)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return;
            AdEventType lastlog;
            if (lastLogs.TryGetValue(adType, out lastlog) && lastlog == eventType)
            {
                return;
            }
            // lastLogs is still updated below when LogEveryting is false, so repeat suppression
            // works either way.
            if (LogEveryting) Debug.Log(AdsPreLog + "\t\t" + adType + "\t\t" + eventType);
            Dictionaries.AddOrChange(lastLogs, adType, eventType);
            // The extra strings are printed only when the event itself was not dropped, and they
            // ignore LogEveryting.
            foreach (var l in more)
                Debug.Log(AdsPreLog + "\t\t" + l);
        }
    }
}
