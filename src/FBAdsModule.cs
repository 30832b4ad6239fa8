/*
 * Facebook-tagged ad module for the Ralleria.AdsModule base. Each plugin hook returns false
 * without calling any SDK, so this module loads, shows and hides nothing itself. It also exposes
 * per-platform app and ad unit ID constants.
 */
using Facebook.Unity;
using UnityEngine;

public class FBAdsModule : Ralleria.AdsModule
{
    /// <summary>
    /// Static, so one flag is shared by every instance of this module.
    /// </summary>
    static bool IsInitialized = false;

    /// <summary>
    /// Android app ID and banner, interstitial and rewarded unit IDs, public so other code can
    /// reference them.
    /// </summary>
    public const string TestAndroidAppID = "ca-app-pub-3940256099942544~3347511713";
    public const string TestAndroidBannerUnitId = "ca-app-pub-3940256099942544/6300978111";
    public const string TestAndroidIntersUnitId = "ca-app-pub-3940256099942544/1033173712";
    public const string TestAndroidRewardUnitId = "ca-app-pub-3940256099942544/5224354917";

    /// <summary>
    /// iOS counterparts of the Android IDs above, in the same order.
    /// </summary>
    public const string TestIosAppID = "ca-app-pub-3940256099942544~1458002511";
    public const string TestIosBannerUnitId = "ca-app-pub-3940256099942544/2934735716";
    public const string TestIosIntersUnitId = "ca-app-pub-3940256099942544/4411468910";
    public const string TestIosRewardUnitId = "ca-app-pub-3940256099942544/1712485313";

    /// <summary>
    /// The trailing space separates this tag from the text that follows it.
    /// </summary>
    public override string AdsPreLog => "[ADS-FACEBOOK] ";

    /// <summary>
    /// Returns false straight away, like every FromPlugin override here.
    /// </summary>
    public override bool HideBannerFromPlugin()
    {
        return false;
    }

    public override bool ShowBannerFromPlugin()
    {
        return false;
    }

    public override bool ShowIntersFromPlugin()
    {
        return false;
    }

    public override bool ShowRewardFromPlugin()
    {
        return false;
    }

    public override bool LoadBannerFromPlugin()
    {
        return false;
    }

    public override bool LoadIntersFromPlugin()
    {
        return false;
    }

    public override bool LoadRewardFromPlugin()
    {
        return false;
    }
}
