/// <summary>
/// Specializes the generic ads module with its own log prefix and overrides all seven plugin hooks
/// for loading, showing and hiding banners, interstitials and rewarded ads, each returning false
/// without doing anything.
/// </summary>
public class AdmostModule : Ralleria.AdsModule<AdmostModule>
{
    public override string AdsPreLog => "[ADS-ADMOST] ";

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
