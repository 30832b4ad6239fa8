// Stands in for the Google Mobile Ads SDK ad views (GoogleMobileAds.Api): BannerView,
// InterstitialAd and the RewardBasedVideoAd singleton. LoadAd answers OnAdLoaded, or
// OnAdFailedToLoad while offline; showing a loaded full-screen ad raises OnAdOpening, then for a
// rewarded video OnAdStarted, OnAdRewarded, OnAdClosed, for an interstitial OnAdClosed.
using System;

namespace GoogleMobileAds.Api
{
    public abstract class AdView
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected string unitId;
        protected bool loaded;

        public bool IsLoaded() => loaded;

        protected void Load(AdRequest request)
        {
            var error = MobileAds.Fetch();
            loaded = error == null;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
        }

        /// <summary> A full-screen ad shows once per load. </summary>
        protected bool Open(string kind)
        {
            if (!loaded)
            {
                UnityEngine.Debug.Log("[GMA] " + kind + " not ready " + unitId);
                return false;
            }
            loaded = false;
            MobileAds.Display(kind + " " + unitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public class BannerView : AdView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(request);
        /// <summary> The banner appears only with a loaded ad. </summary>
        public void Show()
        {
            if (loaded) MobileAds.Display("Banner show " + unitId);
            else UnityEngine.Debug.Log("[GMA] Banner not ready " + unitId);
        }
        public void Hide() => MobileAds.Display("Banner hide " + unitId);
        public void Destroy() => loaded = false;
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        public void LoadAd(AdRequest request) => Load(request);
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (Open("Interstitial")) Close();
        }
    }

    public class RewardBasedVideoAd : AdView
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            Load(request);
        }

        public void Show()
        {
            if (!Open("Rewarded")) return;
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            Close();
        }
    }
}
