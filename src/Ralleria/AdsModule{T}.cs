/*
 * Base class for ad modules. Each module adds itself to AdsManager.Modules in Awake and removes
 * itself in OnDestroy. Its public Show, Hide and Load methods log the request, then call abstract
 * FromPlugin methods that a subclass supplies. Banner and interstitial shows are skipped while ads
 * are disabled; the reward show has no such check. Showing a banner sets IsBannerShowing and
 * starts a refresh coroutine. Load-failure callbacks schedule a retry of the matching Load method.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ralleria
{
    public abstract class AdsModule<T> : SingletonBehaviour<T>, IAdsModule where T : MonoBehaviour
    {
        public bool LogEveryting = true;
        public bool ShowBannerOnStart = true;

        /// <summary>
        /// A value of zero or less turns off banner refresh, because RefreshBannerCoRo then exits
        /// at once.
        /// </summary>
        public float BannerRefreshSeconds = -1;
        public float BannerLoadTryAgainSeconds = 3;

        public float IntersLoadTryAgainSeconds = 3;

        public float RewardLoadTryAgainSeconds = 3;

        protected bool IsBannerShowing = false;

        public virtual string AdsPreLog => "[ADS] ";

        //---- MAIN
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
        public bool TestMode = false;

        /// <summary>
        /// Database.Instance is read again on every access, so a change to ADSEnabled applies to
        /// the next show call.
        /// </summary>
        public bool AdsDisabled => !Database.Instance.ADSEnabled;

        protected bool BannerLoadWaiting = false, IntersLoadWaiting = false, RewardLoadWaiting = false;
        public UnityEvent OnRewarded;
        UnityEvent IAdsModule.OnRewarded => OnRewarded;

        protected override void Awake()
        {
            base.Awake();
            AdsManager.Modules.Add(this);
        }

        private void OnDestroy()
        {
            AdsManager.Modules.Remove(this);
        }

        //---- COMMON

        public void ShowBanner()
        {
            Log(AdType.Banner, AdEventType.TryShow);
            if (AdsDisabled)
            {
                Debug.Log(AdsPreLog + "Disabled");
                return;
            }

            // The flag must be set before the coroutine's first wait ends, or the refresh would
            // skip the reload. Each ShowBanner call starts its own coroutine, so repeated calls
            // can run several refreshes at once.
            IsBannerShowing = true;
            StartCoroutine(RefreshBannerCoRo());

            ShowBannerFromPlugin();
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

        public void ShowReward()
        {
            Log(AdType.Reward, AdEventType.TryShow);
            ShowRewardFromPlugin();
        }

        public void LoadBanner()
        {
            Log(AdType.Banner, AdEventType.TryLoad);
            LoadBannerFromPlugin();
        }

        public void LoadInters()
        {
            Log(AdType.Inters, AdEventType.TryLoad);
            LoadIntersFromPlugin();
        }

        public void LoadReward()
        {
            Log(AdType.Reward, AdEventType.TryLoad);
            LoadRewardFromPlugin();
        }

        //---- CoROs
        System.Collections.IEnumerator RefreshBannerCoRo()
        {
            if (BannerRefreshSeconds <= 0)
            {
                yield break;
            }

            // The realtime wait ignores Time.timeScale, so refresh still happens while the game is
            // paused.
            yield return new WaitForSecondsRealtime(BannerRefreshSeconds);
            if (IsBannerShowing)
            {
                // Only one reload and re-show happens per ShowBanner call, since there is no loop.
                // For example, with refresh 30 and retry 3, the banner reloads at 30 s and is
                // shown again at 33 s.
                LoadBannerFromPlugin();
                yield return new WaitForSecondsRealtime(BannerLoadTryAgainSeconds);
                // HideBanner may also run during this wait.
                if (IsBannerShowing)
                    ShowBannerFromPlugin();
            }
        }

        //---- CB
        protected virtual void OnBannerLoadFailed()
        {
            // Invoke finds the method by its string name, so renaming LoadBanner stops this retry
            // without any compile error. The same holds for the two callbacks below.
            Invoke("LoadBanner", BannerLoadTryAgainSeconds);
        }

        protected virtual void OnIntersLoadFailed()
        {
            Invoke("LoadInters", IntersLoadTryAgainSeconds);
        }

        protected virtual void OnRewardLoadFailed()
        {
            Invoke("LoadReward", RewardLoadTryAgainSeconds);
        }

        protected virtual void Log(AdType adType, AdEventType eventType , params string[] more)
        {
            // When the device is offline, nothing is logged at all, including the extra strings.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            // LogEveryting only controls the type and event line. The extra strings are still
            // logged while online.
            if (LogEveryting)
            {
                Debug.Log(AdsPreLog + "\t\t" + adType + "\t\t" + eventType);
            }
            foreach (var item in more)
            {
                Debug.Log(AdsPreLog + "\t\t" + item);
            }
        }

        public abstract bool ShowBannerFromPlugin();

        public abstract bool HideBannerFromPlugin();

        public abstract bool ShowIntersFromPlugin();

        public abstract bool ShowRewardFromPlugin();

        public abstract bool LoadBannerFromPlugin();

        public abstract bool LoadIntersFromPlugin();

        public abstract bool LoadRewardFromPlugin();

    }
}
