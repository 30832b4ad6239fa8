/*
 * Tests the service layer: ad modules behind AdsManager, OneSignal chest notifications, analytics
 * sent to Firebase, Unity Analytics and Facebook, and Firebase invites. Each group builds its
 * managers under an inactive root with a static helper, activates the root and steps the host. It
 * then reads what the platform libraries recorded, such as MobileAds.Displayed,
 * OneSignal.Notifications or FirebaseAnalytics.Events, along with the game log gathered in the
 * constructor. Calls into managers go through UnityHost.Do, so they run as engine work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Ralleria;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.Invites;
using GoogleMobileAds.Api;
using Objects;
using Ralleria;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary> Ads, notifications, analytics and invites. </summary>
public class ServicesTests : TestBase
{
    readonly List<string> log = new List<string>();

    public ServicesTests()
    {
        // Log lines are gathered so that module prefixes and error texts can be matched exactly.
        Application.logMessageReceived += (text, stack, type) => log.Add(text);
    }

    // ---- 17 Ads

    const string Banner = "Banner show " + AdmobModule.TestAndroidBannerUnitId;
    /// <summary>
    /// Entries in MobileAds.Displayed name the ad kind and its unit id; the Admob module runs with
    /// TestMode on, so the test unit ids appear.
    /// </summary>
    const string Inters = "Interstitial " + AdmobModule.TestAndroidIntersUnitId;
    const string Rewarded = "Rewarded " + AdmobModule.TestAndroidRewardUnitId;

    static void Ads()
    {
        var root = Obj("Ads");
        root.AddComponent<AdsManager>();
        root.AddComponent<AdmobModule>().TestMode = true;
        root.AddComponent<FBAdsModule>();
        root.AddComponent<AdmostModule>();
        root.SetActive(true);
        UnityHost.Step();
    }

    /// <summary>
    /// Manager calls run inside UnityHost.Do against whichever AdsManager instance is current.
    /// </summary>
    static void Ask(Action<AdsManager> call) => UnityHost.Do(() => call(AdsManager.Instance));

    [Fact]
    public void AdsManagerAsksEveryModuleAndAdmobShowsEachAdAndRewardsOnce()
    {
        Ads();
        // Each of the three modules registers in the static Modules list, which TestBase clears
        // before every test.
        Assert.Equal(3, AdsManager.Modules.Count);
        // About three seconds in, the banner is up without being asked for.
        UnityHost.Run(3.1f);
        Assert.Equal(new[] { Banner }, MobileAds.Displayed);

        int first = 0, second = 0;
        // An interstitial and a reward are requested together, and a second reward half a second
        // later; each reward callback runs exactly once.
        Ask(m => m.ShowInters());
        Ask(m => m.ShowReward(() => first++));
        UnityHost.Run(0.5f);
        Ask(m => m.ShowReward(() => second++));
        UnityHost.Run(0.5f);
        Ask(m => m.HideBanner());

        Assert.Equal((1, 1), (first, second));
        Assert.Equal(new[] { Banner, Inters, Rewarded, Rewarded, "Banner hide " + AdmobModule.TestAndroidBannerUnitId }, MobileAds.Displayed);
        // Every module, not just Admob, logs a try for each request, with tab-separated text after
        // its prefix.
        foreach (var module in new[] { "[ADS-ADMOB] ", "[ADS-FACEBOOK] ", "[ADS-ADMOST] " })
            foreach (var e in new[] { "Inters\t\tTryShow", "Reward\t\tTryShow", "Banner\t\tTryHide" })
                Assert.Contains(module + "\t\t" + e, log);
        // The volume is back at 1 after the ads close.
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void AdsOffBlocksBannerAndIntersButNotTheReward()
    {
        // With ads switched off in the database, the banner and interstitial stay off, while the
        // rewarded ad still shows and pays.
        Database.Instance.ADSEnabled = false;
        Ads();
        UnityHost.Run(3.1f);
        int rewarded = 0;
        Ask(m => m.ShowBanner());
        Ask(m => m.ShowInters());
        Ask(m => m.ShowReward(() => rewarded++));
        UnityHost.Run(1);
        Assert.Equal(new[] { Rewarded }, MobileAds.Displayed);
        Assert.Equal(1, rewarded);
    }

    [Fact]
    public void FailedLoadsAreRetriedUntilTheAdsArrive()
    {
        // Offline at start, nothing shows after 1.5 s; once the network returns, two seconds are
        // enough for the banner and interstitial to load, and the next request shows at once.
        Application.internetReachability = NetworkReachability.NotReachable;
        Ads();
        Ask(m => m.ShowInters());
        UnityHost.Run(1.5f);
        Assert.Empty(MobileAds.Displayed);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityHost.Run(2);
        Ask(m => m.ShowInters());
        Assert.Equal(new[] { Banner, Inters }, MobileAds.Displayed);
    }

    // ---- 19 Notifications

    static ChestTimer Chest(GameObject root)
    {
        // The language system gets the Languages text, so notification contents can be translated.
        root.AddComponent<NotificationManager>();
        root.AddComponent<AnalyticsManager>();
        root.AddComponent<LanguageSystem>().LanguageDataText = Resources.Load<TextAsset>("Languages");
        var chest = Obj<ChestTimer>("Chest", root);
        chest.ChestButton = Obj<Button>("Button", root);
        chest.TimeText = Obj<Text>("Time", root);
        return chest;
    }

    [Fact]
    public void ChestNotificationGoesToThisDeviceWithTemplateOrTranslatedHeadings()
    {
        var root = Obj("Managers");
        var chest = Chest(root);
        root.SetActive(true);
        // One step lets OneSignal give the manager its player id.
        UnityHost.Step();
        string id = NotificationManager.Instance.OneSignalId;
        Assert.False(string.IsNullOrEmpty(id));

        // Opening the chest posts one notification to this device only, using the template id and
        // delayed by about 28800 s, which is the chest's eight-hour lock.
        UnityHost.Do(chest.Kullan);
        var sent = OneSignal.Notifications.Single();
        Assert.Equal(chest.OneSignalTemplateId, sent["template_id"]);
        Assert.Equal(new[] { id }, (List<string>)sent["include_player_ids"]);
        Assert.Contains(log, l => l.StartsWith("Notification posted successful! Delayed by about 28800") && l.Contains("\"recipients\":1"));

        // With no template, every heading carries the title and the contents come in twelve
        // languages; the title has no translation, which the language system logs.
        chest.OneSignalTemplateId = string.Empty;
        UnityHost.Do(chest.Kullan);
        sent = OneSignal.Notifications.Last();
        var headings = (Dictionary<string, string>)sent["headings"];
        var contents = (Dictionary<string, string>)sent["contents"];
        Assert.All(headings.Values, h => Assert.Equal(chest.ChestNotificationTitle, h));
        Assert.Equal(("Timed Chest Available Now", "Zamanlı Sandık Şimdi Hazır", "Forziere a tempo disponibile"), (contents["en"], contents["tr"], contents["it"]));
        Assert.Equal(12, contents.Count);
        Assert.Contains("[LANG]  Translation Not Found: " + chest.ChestNotificationTitle, log);
        Assert.Equal(2, log.Count(l => l.StartsWith("Notification posted successful!")));
    }

    [Fact]
    public void NotificationBeforeOneSignalGaveAnIdFails()
    {
        var root = Obj("Managers");
        var chest = Chest(root);
        root.SetActive(true);
        // No step runs before the tap, so OneSignal has no id yet: the notification still reaches
        // OneSignal, but its post fails.
        UnityHost.Do(chest.Kullan);
        Assert.Empty(NotificationManager.Instance.OneSignalId);
        Assert.Single(OneSignal.Notifications);
        Assert.Contains(log, l => l.StartsWith("Notification failed to post"));
        Assert.DoesNotContain(log, l => l.StartsWith("Notification posted successful!"));
    }

    // ---- 22 Analytics

    [Fact]
    public void AnalyticsReachEveryServiceAndTheConsoleTogglesCollection()
    {
        // An empty scene registered as "Level" gives LoadScene below something to load.
        UnityHost.RegisterScene("Level", () => { });
        var root = Obj("Analytics");
        root.AddComponent<AnalyticsManager>();
        root.AddComponent<FBAnalitik>();
        var firebase = root.AddComponent<FirebaseKontrol>();
        // The first-login flag and scene name lead to the app_open, login and scene events
        // asserted below.
        firebase.ilkGirisMi = true;
        firebase.sahneAdi = "MainMenu";
        root.SetActive(true);
        UnityHost.Step();

        UnityHost.Do(() => AnalyticsManager.Instance.Log("TimedChest", "gold", 5));
        PlayerPrefs.SetString("LoadingLevel", "st1");
        // The level name stored in PlayerPrefs becomes level_name in Firebase and LevelLoaded in
        // Unity Analytics.
        UnityHost.LoadScene("Level");

        Assert.Equal(new[] { "app_open IsFirst=True", "login ", "MainMenu ", "TimedChest gold=5", "level_name Name=st1" },
            FirebaseAnalytics.Events.Select(e => e.Name + " " + string.Join(",", e.Parameters.Select(p => p.ToString()))));
        Assert.Equal(new[] { "TimedChest", "LevelLoaded" }, Analytics.Events.Select(e => e.Key));
        Assert.Equal("st1", Analytics.Events[1].Value["Name"]);
        // Facebook receives the activate pair twice.
        Assert.Equal(new[] { "ActivateApp", AppEventName.ActivatedApp, "ActivateApp", AppEventName.ActivatedApp }, FB.AppEvents);

        // The console "analytic" command turns collection off in both services, so Dropped is not
        // recorded; running it again turns collection back on.
        CConsole.Run("analytic");
        UnityHost.Do(() => AnalyticsManager.Instance.Log("Dropped"));
        Assert.False(FirebaseAnalytics.CollectionEnabled || Analytics.enabled);
        Assert.Equal(5, FirebaseAnalytics.Events.Count);
        Assert.Equal(2, Analytics.Events.Count);
        CConsole.Run("analytic");
        UnityHost.Do(() => AnalyticsManager.Instance.Log("Kept"));
        Assert.Equal("Kept", FirebaseAnalytics.Events.Last().Name);
    }

    [Fact]
    public void BadEventParametersAreReportedNotThrown()
    {
        var manager = Obj<AnalyticsManager>("Analytics");
        manager.gameObject.SetActive(true);
        UnityHost.Step();
        // Duplicate keys and a null value each write one "[ANALYTIC] " log line instead of
        // throwing; the null-value event still reaches Unity Analytics, and neither event reaches
        // Firebase, which holds only app_open.
        UnityHost.Do(() => manager.Log("Twice", new[] { "a", "a" }, new object[] { 1, 2 }));
        UnityHost.Do(() => manager.Log("NullValue", "a", null));
        Assert.Equal(new[] { "NullValue" }, Analytics.Events.Select(e => e.Key));
        Assert.Equal(new[] { "app_open" }, FirebaseAnalytics.Events.Select(e => e.Name));
        Assert.Equal(2, log.Count(l => l.StartsWith("[ANALYTIC] ") && !l.StartsWith("[ANALYTIC] Analytics")));
    }

    // ---- 23 Invites

    static InviteManager Invites(GameObject root)
    {
        // The analytics manager sits beside the invite manager, which reports sent counts as
        // events.
        root.AddComponent<AnalyticsManager>();
        return root.AddComponent<InviteManager>();
    }

    [Fact]
    public void InviteIsBuiltFromTheFieldsSentIdsKeptAndReceivedInvitesAccepted()
    {
        var root = Obj("Managers");
        var invites = Invites(root);
        // The placeholder in the HTML is replaced with the deep link, as the EmailContentHtml
        // assert shows.
        invites.InviteContent = new TextAsset("<a href='#####'>Play</a>");
        int sent = 0, accepted = 0, thread = 0;
        // Records the thread that ran the sent event, to check that it fires on the test's thread.
        UnityHost.Wire(invites.InvitesSended, () => { sent++; thread = Environment.CurrentManagedThreadId; });
        UnityHost.Wire(invites.InviteAccepted, () => accepted++);
        root.SetActive(true);
        UnityHost.Step();

        // Two picked recipients give two distinct invitation ids and an amount=2 event.
        FirebaseInvites.PickedRecipients.AddRange(new[] { "ann@example.com", "bob@example.com" });
        UnityHost.Do(() => invites.SendInvite());
        UnityHost.Step();
        var invite = FirebaseInvites.SentInvites.Single();
        Assert.Equal(
            (invites.InviteTitle, invites.InviteTitle, invites.InviteMessage, invites.InviteMessage, "Install"),
            (invite.TitleText, invite.EmailSubjectText, invite.MessageText, invite.DescriptionText, invite.CallToActionText));
        Assert.Equal(("https://cdn.example/invite.jpg", "https://invite.example/install"), (invite.CustomImageUrl.AbsoluteUri, invite.DeepLinkUrl.AbsoluteUri));
        Assert.Equal("<a href='https://invite.example/install'>Play</a>", invite.EmailContentHtml);
        Assert.Equal(Application.identifier, invite.AndroidPlatformClientId);
        Assert.Equal(2, invites.SendedInviteIds.Distinct().Count());
        Assert.Equal((1, Environment.CurrentManagedThreadId), (sent, thread));
        Assert.Equal("amount=2", FirebaseAnalytics.Events.Last().Parameters.Single().ToString());

        // An invite arriving from Firebase is converted and raises InviteAccepted once.
        FirebaseInvites.RaiseInviteReceived("inv-1", new Uri("https://invite.example/install"));
        UnityHost.Step();
        Assert.Equal(new[] { "inv-1" }, FirebaseInvites.ConvertedInvitations);
        Assert.Equal(1, accepted);
    }

    [Fact]
    public void InviteToNobodyIsLoggedButNotAnnouncedAndErrorsAreReported()
    {
        var root = Obj("Managers");
        var invites = Invites(root);
        int sent = 0;
        UnityHost.Wire(invites.InvitesSended, () => sent++);
        root.SetActive(true);
        UnityHost.Step();

        // No recipients are picked, so nothing is announced and amount=0 is recorded; the error
        // and the empty start-up check are written to the log.
        UnityHost.Do(() => invites.SendInvite("Hi"));
        FirebaseInvites.RaiseErrorReceived("no play services");
        FirebaseInvites.RaiseInviteNotReceived();
        UnityHost.Step();
        Assert.Equal((0, 0), (sent, invites.SendedInviteIds.Count));
        Assert.Equal("amount=0", FirebaseAnalytics.Events.Last().Parameters.Single().ToString());
        Assert.Contains("[INVITE] Error occurred received the invite: no play services", log);
        Assert.Contains("[INVITE] No Invite or Deep Link received on start up", log);
    }
}
