using System;
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Ralleria;

/// <summary>
/// AdMob implementation of AdsModule. The views are static, so they are shared by every instance.
/// </summary>
public class AdmobModule : AdsModule
{
    public const string TestAndroidAppID = "ca-app-pub-3940256099942544~3347511713";
    public const string TestAndroidBannerUnitId = "ca-app-pub-3940256099942544/6300978111";
    public const string TestAndroidIntersUnitId = "ca-app-pub-3940256099942544/1033173712";
    public const string TestAndroidRewardUnitId = "ca-app-pub-3940256099942544/5224354917";
    
    public const string TestIosAppID = "ca-app-pub-3940256099942544~1458002511";
    public const string TestIosBannerUnitId = "ca-app-pub-3940256099942544/2934735716";
    public const string TestIosIntersUnitId = "ca-app-pub-3940256099942544/4411468910";
    public const string TestIosRewardUnitId = "ca-app-pub-3940256099942544/1712485313";

    public override string AdsPreLog => "[ADS-ADMOB] ";

#if UNITY_IOS
    const bool Ios = true;
#else
    const bool Ios = false;
#endif

    static BannerView bannerView;
    static InterstitialAd intersView;
    static RewardBasedVideoAd rewardView;

    /// <summary>
    /// The test IDs overwrite the inspector keys before Initiliaze, so TestMode has to be set
    /// before Start runs.
    /// </summary>
    private void Start()
    {
        if (TestMode)
        {
            AndroidAppID = TestAndroidAppID;
            AndroidBannerUnitId = TestAndroidBannerUnitId;
            AndroidIntersUnitId = TestAndroidIntersUnitId;
            AndroidRewardUnitId = TestAndroidRewardUnitId;
            IosAppID = TestIosAppID;
            IosBannerUnitId = TestIosBannerUnitId;
            IosIntersUnitId = TestIosIntersUnitId;
            IosRewardUnitId = TestIosRewardUnitId;
        }

        Initiliaze();

        LoadBannerFromPlugin();
        LoadIntersFromPlugin();
        LoadRewardFromPlugin();

        // The banner is first shown after one retry interval, giving the load started above time
        // to finish. The ShowBanner check on AdsDisabled still applies.
        if (ShowBannerOnStart)
            Invoke(nameof(ShowBanner), BannerLoadTryAgainSeconds);
    }

    AdRequest GetRequest()
    {
        return new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
    }

    static bool IsInitialized = false;
    /// <summary>
    /// Any existing banner and interstitial are destroyed before new ones are created, so only one
    /// native view of each exists. The reward view is the SDK singleton.
    /// </summary>
    public void Initiliaze()
    {
        MobileAds.Initialize(Ios ? IosAppID : AndroidAppID);

        if (bannerView != null) bannerView.Destroy();
        bannerView = new BannerView(Ios ? IosBannerUnitId : AndroidBannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        if (intersView != null) intersView.Destroy();
        intersView = new InterstitialAd(Ios ? IosIntersUnitId : AndroidIntersUnitId);

        rewardView = RewardBasedVideoAd.Instance;

        rewardView.OnAdLoaded += (s, a) => { Log(AdType.Reward, AdEventType.Loaded); };
        rewardView.OnAdFailedToLoad += (s, a) => { Log(AdType.Reward, AdEventType.FailedToLoad, a?.Message ?? string.Empty); };
        rewardView.OnAdOpening += (s, a) => { Log(AdType.Reward, AdEventType.Opening); };
        rewardView.OnAdClosed += (s, a) => { Log(AdType.Reward, AdEventType.Closed); };
        rewardView.OnAdLeavingApplication += (s, a) => { Log(AdType.Reward, AdEventType.LeavingApp); };
        rewardView.OnAdStarted += (s, a) => { Log(AdType.Reward, AdEventType.Started); };
        rewardView.OnAdRewarded += (s, a) => { Log(AdType.Reward, AdEventType.Rewarded); };

        intersView.OnAdLoaded += (s, a) => { Log(AdType.Inters, AdEventType.Loaded); };
        intersView.OnAdFailedToLoad += (s, a) => { Log(AdType.Inters, AdEventType.FailedToLoad, a?.Message ?? string.Empty); };
        intersView.OnAdOpening += (s, a) => { Log(AdType.Inters, AdEventType.Opening); };
        intersView.OnAdClosed += (s, a) => { Log(AdType.Inters, AdEventType.Closed); };
        intersView.OnAdLeavingApplication += (s, a) => { Log(AdType.Inters, AdEventType.LeavingApp); };

        bannerView.OnAdLoaded += (s, a) => { Log(AdType.Banner, AdEventType.Loaded); };
        bannerView.OnAdFailedToLoad += (s, a) => { Log(AdType.Banner, AdEventType.FailedToLoad, a?.Message ?? string.Empty); };
        bannerView.OnAdOpening += (s, a) => { Log(AdType.Banner, AdEventType.Opening); };
        bannerView.OnAdClosed += (s, a) => { Log(AdType.Banner, AdEventType.Closed); };
        bannerView.OnAdLeavingApplication += (s, a) => { Log(AdType.Banner, AdEventType.LeavingApp); };

        // A failed load schedules a retry through the base class, and a closed ad starts the next
        // load right away, so an ad is normally ready before the next show.
        rewardView.OnAdFailedToLoad += (s, e) => OnRewardLoadFailed();
        intersView.OnAdFailedToLoad += (s, e) => OnIntersLoadFailed();
        bannerView.OnAdFailedToLoad += (s, e) => OnBannerLoadFailed();

        rewardView.OnAdClosed += (s, e) => LoadRewardFromPlugin();
        intersView.OnAdClosed += (s, e) => LoadIntersFromPlugin();
        bannerView.OnAdClosed += (s, e) => LoadBannerFromPlugin();

        // The coroutine runs on AdsManager rather than on this component, so it still runs if this
        // component is disabled or destroyed.
        rewardView.OnAdRewarded += (s, r) =>
        {
            AdsManager.Instance.StartCoroutine(Rewarded(s, r));
        };

        // Mutes all game audio while a full-screen ad is open. The close handlers restore volume
        // to 1, not to the level it had before the ad.
        intersView.OnAdOpening += (s, r) => { AudioListener.volume = 0; };
        intersView.OnAdClosed += (s, r) => { AudioListener.volume = 1; };
        rewardView.OnAdOpening += (s, r) => { AudioListener.volume = 0; };
        rewardView.OnAdClosed += (s, r) => { AudioListener.volume = 1; };

        Debug.Log(AdsPreLog + "Initialized ");
        
        IsInitialized = true;
    }

    IEnumerator CheckIsRewarded()
    {
        yield return new WaitForSecondsRealtime(20);
        StartCoroutine(Rewarded(0, null));
    }

    bool alreadyRewarded;
    /// <summary>
    /// The reward fires at most once for each ShowRewardFromPlugin call, and that call clears the
    /// flag. The one-frame yield moves OnRewarded out of the SDK callback and onto the next Unity
    /// frame.
    /// </summary>
    IEnumerator Rewarded(System.Object s, Reward r)
    {
        if (alreadyRewarded) yield break;

        yield return null;
        OnRewarded.Invoke();
        alreadyRewarded = true;
    }

    /// <summary>
    /// If the ad is not loaded yet, this waits one second and then calls Show either way. It does
    /// not check IsLoaded a second time.
    /// </summary>
    IEnumerator showinterstitial()
    {
        if (!intersView.IsLoaded())
            yield return new WaitForSecondsRealtime(1);
        intersView.Show();
    }
    IEnumerator showrewarded()
    {
        if (!rewardView.IsLoaded())
            yield return new WaitForSecondsRealtime(1);
        rewardView.Show();
    }

    public override bool ShowBannerFromPlugin()
    {
        bannerView.Show();
        return true;
    }

    public override bool HideBannerFromPlugin()
    {
        if (bannerView != null)
            bannerView.Hide();
        return true;
    }

    public override bool ShowIntersFromPlugin()
    {
        StartCoroutine(showinterstitial());
        return true;
    }

    public override bool ShowRewardFromPlugin()
    {
        // The flag is cleared before the show starts so that this view can grant a reward.
        alreadyRewarded = false;
        StartCoroutine(showrewarded());
        return true;
    }

    public override bool LoadBannerFromPlugin()
    {
        bannerView.LoadAd(GetRequest());
        return true;
    }

    public override bool LoadIntersFromPlugin()
    {
        intersView.LoadAd(GetRequest());
        return true;
    }

    public override bool LoadRewardFromPlugin()
    {
        if (rewardView == null)
        {
            Debug.LogError(AdsPreLog + "RewardView Null !!!");
            return false;
        }
        rewardView.LoadAd(GetRequest(), Ios ? IosRewardUnitId : AndroidRewardUnitId);
        return true;
    }
}
