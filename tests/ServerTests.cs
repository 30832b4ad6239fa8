/*
 * Drives the game's networking against an in-process game server that is started on a free
 * loopback port for each test, with the API base address pointed at it and the game log collected
 * for message checks. SignIn stands up the boot managers with a Google Play player. The other
 * helpers wait on callbacks or changed timestamps through UnityHost.RunUntil and fail the test if
 * the limit passes. Tests cover user creation and profile load, version-gated save replacement,
 * pause saving, survey votes, configuration reads, a stopped server and the cloud-or-local dialog.
 * Dispose stops the server, so each test owns its own.
 */
using System;
using System.Collections.Generic;
using API;
using GameServer;
using GooglePlayGames;
using Ralleria;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Server profile sync, surveys and votes, server configuration and the cloud-or-local choice,
/// run against the game server stand-in, started on a free loopback port.
/// </summary>
public class ServerTests : TestBase, IDisposable
{
    /// <summary>
    /// xunit makes a new test-class instance for each test, so each test gets its own server.
    /// </summary>
    readonly Server server = new Server();
    readonly List<string> log = new List<string>();

    public ServerTests()
    {
        int port = Server.FreePort();
        server.Start(port);
        // Replaces the unreachable default set by TestBase, so requests reach this server.
        Manager.BaseAddress = $"http://127.0.0.1:{port}/rcp2/";
        // Every log line is captured, so tests can look for messages such as "no_user" or "10
        // saniye".
        Application.logMessageReceived += (text, stack, type) => log.Add(text);
    }

    public void Dispose() => server.Stop();

    /// <summary>
    /// The boot scene's managers; the host names the Google Play player, so ServisKontrol signs in
    /// at Start and PlayerManager loads the profile.
    /// </summary>
    static PlayerManager SignIn(string playerId = "g-1")
    {
        // The host player is what Google Play sign-in returns; its id, display name and mail are
        // all built from playerId.
        PlayGamesPlatform.HostPlayer = new PlayGamesPlayer(playerId, "Driver " + playerId, playerId + "@mail.test");
        var pm = Obj<PlayerManager>("Managers");
        pm.gameObject.AddComponent<GameManager>();
        pm.gameObject.AddComponent<SurveySystem>();
        var sk = Obj<ServisKontrol>("ServisKontrol");
        pm.gameObject.SetActive(true);
        sk.gameObject.SetActive(true);
        return pm;
    }

    /// <summary>Signed in, and the unknown user already created on the server.</summary>
    static PlayerManager Registered()
    {
        var pm = SignIn();
        // An empty UserId means there is no server account yet; the wait ends once the server has
        // assigned one.
        Assert.True(UnityHost.RunUntil(() => pm.CurrentUser.UserId != "", 60));
        return pm;
    }

    /// <summary>
    /// A wait longer than the limit fails the test instead of hanging it.
    /// </summary>
    static void Wait(Func<bool> done) => Assert.True(UnityHost.RunUntil(done, 60));

    static void Load(PlayerManager pm)
    {
        bool received = false;
        // The callback is replaced before loading, so only this load can end the wait.
        pm.UserDataReceived = () => received = true;
        pm.LoadUserData();
        Wait(() => received);
    }

    static void Save(PlayerManager pm)
    {
        // A save counts as done when LastUserSavedTime moves off its value from before the call.
        long before = pm.LastUserSavedTime;
        pm.SaveUserData();
        Wait(() => pm.LastUserSavedTime != before);
    }

    static void Fill<T>(Component owner, params string[] fields) where T : Component
    {
        // Each name must be a public instance field, since GetField with no flags sees only public
        // ones; the component is created as a child named after the field.
        foreach (var f in fields)
            owner.GetType().GetField(f).SetValue(owner, Obj<T>(f, owner.gameObject));
    }

    static AracOylama Oylama(int survey, int choice)
    {
        // Builds a vote widget for one survey and choice, wired as a scene would wire it, with the
        // voted panel hidden until a vote shows it.
        var o = Obj<AracOylama>("Oylama" + choice);
        o.SurveyId = survey;
        o.ChoiceId = choice;
        Fill<Text>(o, "yuzdelikText");
        Fill<Button>(o, "OyVerButon");
        o.OyVerildiPanel = Obj("OyVerildi", o.gameObject);
        o.OyVerildiPanel.SetActive(false);
        UnityHost.Wire(o.OyVerButon.onClick, o.OyVer);
        o.gameObject.SetActive(true);
        return o;
    }

    [Fact]
    public void SignInCreatesUnknownUserThenLoadsProfile()
    {
        var pm = SignIn();
        // A fresh server has no user, so it logs a "no_user" reply and then hands out "1" as the
        // first id.
        Wait(() => pm.CurrentUser.UserId == "1");
        Assert.Contains(log, l => l.Contains("no_user"));

        bool received = false;
        pm.UserDataReceived = () => received = true;
        // This local name differs from the profile, to show that loading overwrites it with the
        // Google Play name.
        Database.Instance.Username = "Someone else";
        ServisKontrol.Instance.GirisYap();
        Wait(() => received);
        Assert.Equal("1", pm.CurrentUser.UserId);
        Assert.Equal("g-1", pm.CurrentUser.GooglePlayId);
        Assert.Equal("Driver g-1", Database.Instance.Username);

        // Outside a debug build, the 7 key must leave the name as loaded.
        Debug.isDebugBuild = false;
        UnityHost.PressKey(KeyCode.Alpha7);
        UnityHost.Step();
        Assert.Equal("Driver g-1", Database.Instance.Username);
    }

    [Fact]
    public void ServerSaveReplacesGameStateOnlyWhenNewer()
    {
        var pm = Registered();
        // Saved with version 5; a local version of 3 is older, so loading replaces Gold 100 with
        // the saved 900, while version 9 is newer and keeps the local 50.
        Database.Instance.Gold = 900;
        Database.Instance.LocalKayitVersiyon = 5;
        Save(pm);

        Database.Instance.Gold = 100;
        Database.Instance.LocalKayitVersiyon = 3;
        Load(pm);
        Assert.Equal(900, Database.Instance.Gold);

        Database.Instance.Gold = 50;
        Database.Instance.LocalKayitVersiyon = 9;
        Load(pm);
        Assert.Equal(50, Database.Instance.Gold);
    }

    [Fact]
    public void PauseSavesAtMostOnceInTenSeconds()
    {
        var pm = Registered();
        long saved = pm.LastUserSavedTime;

        // Pausing within ten seconds of the last save only logs "10 saniye" and leaves the save
        // time unchanged.
        UnityHost.SendPause(true);
        Assert.Contains(log, l => l.Contains("10 saniye"));
        Assert.Equal(saved, pm.LastUserSavedTime);

        // Back-dates the last save by 11 s so the next pause may save; resuming saves nothing
        // within a second, and only the following pause does.
        pm.LastUserSavedTime = saved -= TimeSpan.FromSeconds(11).Ticks;
        UnityHost.SendPause(false);
        Assert.False(UnityHost.RunUntil(() => pm.LastUserSavedTime != saved, 1));
        UnityHost.SendPause(true);
        Wait(() => pm.LastUserSavedTime > saved);
    }

    [Fact]
    public void SurveysListedAndVoteRecorded()
    {
        var pm = Registered();
        var surveys = SurveySystem.Instance;
        Wait(() => surveys.AvailableSurveys.Count > 0);
        // Choice 5 of the FUN survey starts at 0% and open for voting.
        var coach = Oylama(SURVEY_SOLUTION.FUN, 5);
        Assert.Equal("0%", coach.yuzdelikText.text);
        Assert.True(coach.OyVerButon.interactable);

        // Invoking the button runs OyVer through the wiring made in Oylama.
        coach.OyVerButon.onClick.Invoke();
        Wait(() => pm.CurrentUser.VotedSurveys.Contains(SURVEY_SOLUTION.FUN));
        Assert.Equal(new[] { 5 }, pm.CurrentUser.VotedSurveyChoices);

        // Keeps the list reference, so the wait ends once a fresh list object replaces it.
        var listed = surveys.AvailableSurveys;
        surveys.GetAvailableSurveys();
        Wait(() => surveys.AvailableSurveys != listed);
        // The widget is turned off and on again before the checks, which then show the recorded
        // vote as 100%, voting closed and the voted panel up.
        coach.gameObject.SetActive(false);
        coach.gameObject.SetActive(true);
        Assert.Equal("100%", coach.yuzdelikText.text);
        Assert.False(coach.OyVerButon.interactable);
        Assert.True(coach.OyVerildiPanel.activeSelf);
    }

    [Fact]
    public void OneVotePerSurvey()
    {
        var pm = Registered();
        SurveySystem.Instance.Vote(SURVEY_SOLUTION.FUN, 5);
        Wait(() => pm.CurrentUser.VotedSurveys.Count == 1);
        // Two loads after the vote must still hold FUN only once.
        Load(pm);
        Load(pm);
        Assert.Equal(new[] { SURVEY_SOLUTION.FUN }, pm.CurrentUser.VotedSurveys);

        // Another choice of the same survey can't be voted, yet its voted panel stays hidden;
        // survey 2 remains open.
        var sameSurvey = Oylama(SURVEY_SOLUTION.FUN, 4);
        Assert.False(sameSurvey.OyVerButon.interactable);
        Assert.False(sameSurvey.OyVerildiPanel.activeSelf);
        Assert.True(Oylama(2, 6).OyVerButon.interactable);
    }

    [Fact]
    public void ConfigurationFromServer()
    {
        // Configuration needs no sign-in, and a successful reply carries min_versiyon.
        Response reply = null;
        Manager.GetConfiguration().Then(r => { reply = r; });
        Wait(() => reply != null);
        Assert.True(reply.Success);
        Assert.Equal("1.0", reply.Json.Value<string>("min_versiyon"));
    }

    [Fact]
    public void ServerDownEndsInFail()
    {
        // With the server stopped, the configuration request ends with Success false rather than
        // never replying, and sign-in then reports failed user data with no save ever recorded.
        server.Stop();
        Response reply = null;
        Manager.GetConfiguration().Then(r => { reply = r; });
        Wait(() => reply != null);
        Assert.False(reply.Success);

        var pm = SignIn();
        bool failed = false;
        pm.UserDataReceiveFailed = () => failed = true;
        Wait(() => failed);
        Assert.Equal(0, pm.LastUserSavedTime);
    }

    [Fact]
    public void CloudOrLocalChoiceSetsGameState()
    {
        // Gold 700 is set before registration, and the user data fetched right after carries it as
        // the cloud copy; local Gold is then set to 30.
        Database.Instance.Gold = 700;
        var pm = Registered();
        string cloud = null;
        Manager.GetUserData(pm.CurrentUser.IdDict).Then(r => { cloud = r.Json.Value<string>("data_oyun"); });
        Wait(() => cloud != null);
        Database.Instance.Gold = 30;

        // Dialog fields are made by name through Fill, so each listed name has to be a public
        // field on its component.
        var dialog = Obj<ChooseCloudOrLocalData>("CloudOrLocal");
        Fill<Text>(dialog, "LocalMoney", "LocalGold", "LocalCarAmount", "LocalUnlockedLevels",
            "CloudMoney", "CloudGold", "CloudCarAmount", "CloudUnlockedLevels");
        Fill<Button>(dialog, "LocalChoose", "CloudChoose");
        var box = dialog.AreYouSure = Obj<DialogBox>("AreYouSure");
        Fill<Button>(box, "Yes", "No");
        bool? choseCloud = null;

        // The dialog shows Gold as its money figure: 30 on the local side and 700 from the cloud.
        dialog.Show(cloud, c => choseCloud = c);
        Assert.Equal("30", dialog.LocalMoney.text);
        Assert.Equal("700", dialog.CloudMoney.text);
        // Choosing cloud and confirming with Yes reports true, restores Gold 700 and hides the
        // dialog.
        dialog.CloudChoose.onClick.Invoke();
        box.Yes.onClick.Invoke();
        Assert.True(choseCloud);
        Assert.Equal(700, Database.Instance.Gold);
        Assert.False(dialog.gameObject.activeSelf);

        Database.Instance.Gold = 30;
        // With the local choice confirmed, the callback gets false and Gold stays 30.
        dialog.Show(cloud, c => choseCloud = c);
        dialog.LocalChoose.onClick.Invoke();
        box.Yes.onClick.Invoke();
        Assert.False(choseCloud);
        Assert.Equal(30, Database.Instance.Gold);
    }
}
