/*
 * Checks the platform services through PlayGamesPlatform, UnityPurchasing and the game's managers.
 * Assigning the shared player to PlayGamesPlatform.HostPlayer offers an account to sign in with;
 * leaving it unset makes the sign-in fail. Services wires the sign-in event to the signIns
 * counter, and the constructor collects every log message into logs for the tests that check
 * messages. A purchase is paid when UnityPurchasing.PayNextPurchase precedes it and declined when
 * nothing does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Ralleria.Components;
using GooglePlayGames;
using Ralleria;
using Ralleria.Managers;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Google Play sign-in and leaderboards, the cloud saved game, in-app purchases, achievements,
/// and the sign-in and billing rules they rest on.
/// </summary>
public class PlatformTests : TestBase
{
    /// <summary>
    /// One account shared by every test, offered to sign-in only by assigning it to HostPlayer.
    /// </summary>
    static readonly PlayGamesPlayer Player = new PlayGamesPlayer("g-42", "Ayse", "ayse@example.com");
    readonly List<string> logs = new List<string>();
    int signIns;

    public PlatformTests()
    {
        // xUnit builds a new instance per test, so each test adds its own handler and list; texts
        // are kept as written for exact Contains checks.
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);
    }

    /// <summary>The boot scene's services: sign-in, player profile and score tables.</summary>
    ScoreManager Services(GameObject go)
    {
        // The count rises once per successful sign-in; a failed sign-in leaves it at 0.
        UnityHost.Wire(go.AddComponent<ServisKontrol>().SignIn, () => signIns++);
        go.AddComponent<PlayerManager>();
        var scores = go.AddComponent<ScoreManager>();
        // Name is the key for SaveScore and ShowScoreBoard, and GooglePlayId is the board the
        // platform opens.
        scores.ScoreTables.Add(new ScoreTable { Name = "best", GooglePlayId = "board_best" });
        return scores;
    }

    [Fact]
    public void GooglePlaySignInBuildsUserAndOpensLeaderboard()
    {
        PlayGamesPlatform.HostPlayer = Player;
        var boot = Obj("Boot");
        var scores = Services(boot);
        boot.SetActive(true);
        // With a host player present, activation signs in once with no tap.
        UnityHost.Step();

        Assert.True(ServisKontrol.IsAuthenticated && ServisKontrol.SignedInAnyNetwork);
        Assert.Equal(1, signIns);
        Assert.Equal("g-42", PlayerManager.Instance.CurrentUser.GooglePlayId);
        // The profile's name and email are copied into the database.
        Assert.Equal(("Ayse", "ayse@example.com"), (Database.Instance.Username, Database.Instance.Email));

        scores.SaveScore("best", 1250);
        scores.ShowScoreBoard("best");
        scores.ShowScoreBoard();
        // SaveScore keeps the value on the table as a float.
        Assert.Equal(1250f, scores.ScoreTables[0].Value);
        // A named board opens as leaderboard: plus its id, and no name opens the list of all
        // boards.
        Assert.Equal(new[] { "leaderboard:board_best", "leaderboard" }, PlayGamesPlatform.Instance.ShownScreens);
    }

    [Fact]
    public void RefusedSignIn_NoUserNoBoardNoCloudSave_UntilAPlayerSignsIn()
    {
        var boot = Obj("Boot");
        var scores = Services(boot);
        boot.SetActive(true);
        UnityHost.Step();

        Assert.False(ServisKontrol.SignedInAnyNetwork);
        Assert.Equal(0, signIns);
        // Without sign-in the user still exists, with an empty GooglePlayId.
        Assert.Equal("", PlayerManager.Instance.CurrentUser.GooglePlayId);
        int saved = 0;
        GPG_CloudSaveSystem.Instance.KayitDinle = () => saved++;
        GPG_CloudSaveSystem.Instance.OyunuKaydet();
        scores.ShowScoreBoard("best");
        // While signed out, neither call saves or completes a sign-in.
        Assert.Equal(0, saved + signIns);

        // The board button asks for sign-in again; now the player picks an account, but the board
        // waits for the next tap.
        PlayGamesPlatform.HostPlayer = Player;
        scores.ShowScoreBoard("best");
        Assert.Equal(1, signIns);
        Assert.Empty(PlayGamesPlatform.Instance.ShownScreens);
        scores.ShowScoreBoard("best");
        Assert.Equal(new[] { "leaderboard:board_best" }, PlayGamesPlatform.Instance.ShownScreens);
    }

    [Fact]
    public void CloudSaveWritesPayloadToSlotAndReadsItBack()
    {
        PlayGamesPlatform.HostPlayer = Player;
        var boot = Obj("Boot");
        Services(boot);
        boot.SetActive(true);
        UnityHost.Step();
        // The material key is built from the bus ID with slot 3.
        string bus = GameConfigs.Busses[1], material = "Car_" + GameConfigs.GetBusID(bus) + "_Material_3";
        Database.Instance.Gold = 1234;
        Database.Instance.Pearl = 77;
        Database.Instance.addLevel("st2");
        Database.Instance.addBus(bus);
        PlayerPrefs.SetInt(material, 1);
        // The load below restores this flag, so it is part of the payload.
        PlayerPrefs.SetInt("1Time_Class_ULTRA", 1);
        var cloud = GPG_CloudSaveSystem.Instance;
        int saved = 0, read = 0;
        cloud.KayitDinle = () => saved++;
        cloud.KayitOkuDinle = () => read++;

        // Gold and the flag are changed after saving, so the load must bring back the saved
        // values.
        cloud.OyunuKaydet();
        Database.Instance.Gold = 5;
        PlayerPrefs.SetInt("1Time_Class_ULTRA", 0);
        cloud.KayitliOyunuYukle();

        Assert.Equal((1, 1), (saved, read));
        Assert.Equal(1234, Database.Instance.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("1Time_Class_ULTRA"));
        // The payload is two '!'-separated lists, keys before the '#' and values after it, matched
        // by position. A level key is prefixed *, a bus key ? and a pref key &, so *st2 holds st2.
        string[] parts = cloud.okunanVeri.Split('#'), keys = parts[0].Split('!'), values = parts[1].Split('!');
        Assert.Equal(keys.Length, values.Length);
        Assert.Equal("1234", values[Array.IndexOf(keys, "Gold")]);
        Assert.Equal("77", values[Array.IndexOf(keys, "Pearl")]);
        Assert.Equal("st2", values[Array.IndexOf(keys, "*st2")]);
        Assert.Equal(bus, values[Array.IndexOf(keys, "?" + bus)]);
        Assert.Equal("1", values[Array.IndexOf(keys, "&" + material)]);

        // Picking a slot on the saved-games screen logs its file name and a line with gold and
        // pearls, the pearls labelled Cash.
        cloud.KayitliOyunlariGoster();
        PlayGamesPlatform.Instance.PickSavedGame("oyun");
        Assert.Contains("saved games", PlayGamesPlatform.Instance.ShownScreens);
        Assert.Contains("GPG_Dosya Ismi=oyun", logs);
        Assert.Contains("GPG_Aciklama=Gold: 1234, Cash: 77", logs);
    }

    /// <summary>The shop: the store, the pack processer (cash1 +1000 gold, gold1 +20 pearl).</summary>
    IAPMarketing Shop(GameObject go)
    {
        var store = go.AddComponent<IAPMarketing>();
        var pack = go.AddComponent<IAPGoldCashProcess>();
        // Pack sizes for the starter assert below: gold rises by 1000 and pearls by 20.
        pack.cash1 = 1000;
        pack.gold1 = 20;
        return store;
    }

    [Fact]
    public void PaidStarterPackCreditsItsItemsAndShowsOwned()
    {
        var shop = Obj("Shop");
        var store = Shop(shop);
        var badge = Obj<IfHasItem>("StarterBadge", shop);
        badge.item = "starter";
        var tick = Obj("Tick", badge.gameObject);
        var button = Obj<IAPState>("StarterButton", shop);
        button.iapName = "starter";
        string state = null;
        // The callbacks record which state event the button raises when it is enabled.
        UnityHost.Wire(button.Owned, () => state = "owned");
        UnityHost.Wire(button.Purchable, () => state = "purchasable");
        var starter = Obj<IAPStarterOzel>("StarterPanel", shop);
        starter.AracSecim = Obj("AracSecim", starter.gameObject);
        starter.AracSecim.SetActive(false);
        shop.SetActive(true);
        UnityHost.Step();
        Assert.Equal("purchasable", state);
        Assert.False(tick.activeSelf);
        int gold = Database.Instance.Gold, pearl = Database.Instance.Pearl;

        // Marks the next purchase as paid; without it the store declines.
        UnityPurchasing.PayNextPurchase();
        store.Buy("starter");

        Assert.Equal((gold + 1000, pearl + 20), (Database.Instance.Gold, Database.Instance.Pearl));
        Assert.True(tick.activeSelf);
        // Toggling the button re-runs its state check, which now reports owned.
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Assert.Equal("owned", state);

        // The starter pack lets the player pick one bus.
        starter.StarterAlindi = true;
        // With StarterAlindi true, Kontrol shows the bus choice.
        starter.Kontrol();
        Assert.True(starter.AracSecim.activeSelf);
        // Claiming a bus adds it to the database and hides the starter panel.
        starter.AracSahiplen(GameConfigs.Busses[2]);
        Assert.True(Database.Instance.CheckBus(GameConfigs.Busses[2]));
        Assert.False(starter.gameObject.activeSelf);
    }

    [Fact]
    public void UnpaidStoreDeclinesEveryPurchase()
    {
        var shop = Obj("Shop");
        var store = Shop(shop);
        shop.SetActive(true);
        UnityHost.Step();
        int gold = Database.Instance.Gold;

        // The store is ready and the item is listed, so the refusal comes from payment, not from
        // setup.
        Assert.True(IAPMarketing.Ready && store.isPurchasable("cash1"));
        store.Buy("cash1");
        Assert.Equal(gold, Database.Instance.Gold);
        Assert.False(store.isOwned("cash1"));
        Assert.Contains(logs, l => l.Contains("PaymentDeclined"));
    }

    /// <summary>
    /// A level scene with the sign-in services and the achievement manager: start point, bus,
    /// camera, screens, and two trackers (no crash: 50 points, under 30 km/h: 100 points).
    /// </summary>
    StartPointScript Level(float time)
    {
        PlayGamesPlatform.HostPlayer = Player;
        // ach_crash starts at 50 percent on the platform, and ach_slow at 0.
        PlayGamesPlatform.Instance.Achievements.Add(new PlayGamesAchievement { id = "ach_crash", title = "No crash", percentCompleted = 50 });
        PlayGamesPlatform.Instance.Achievements.Add(new PlayGamesAchievement { id = "ach_slow", title = "Slow" });
        var root = Obj("Level");
        Services(root);
        root.AddComponent<Assets.Ralleria.AnalyticsManager>();
        root.AddComponent<LevelLoader>();
        root.AddComponent<RCC_MobileButtons>();
        var achievements = root.AddComponent<AchievementManager>();
        // Names link trackers to achievements, and GooglePlayId links achievements to the platform
        // entries.
        achievements.Achievements.Add(new Achievement { Name = "Carpmadan", GooglePlayId = "ach_crash" });
        achievements.Achievements.Add(new Achievement { Name = "Yavas", GooglePlayId = "ach_slow" });

        var sp = Obj<StartPointScript>("StartPoint", root);
        sp.gameObject.AddComponent<MeshRenderer>();
        // With no spawn and no lives, the bus is built here and set as the active vehicle whose
        // speed the trackers read.
        sp.SpawnBus = sp.lifesystem = false;
        sp.time = time;
        sp.bus = Obj("Bus", root);
        sp.bus.AddComponent<Rigidbody>();
        RCC_SceneManager.Instance.activePlayerVehicle = sp.bus.AddComponent<RCC_CarControllerV3>();
        Obj<SensorScript>("Sensor", sp.bus);
        sp.camera = Obj("Camera", root);
        sp.camera.AddComponent<RCC_Camera>();
        sp.canvas = Obj("Canvas", root);
        sp.loseScreen = Obj("Lose", sp.canvas);
        sp.loseScreen.AddComponent<AudioSource>();
        sp.winScreen = Obj("Win", sp.canvas);
        sp.winScreenGainText = Obj<Text>("Gain", sp.winScreen).gameObject;
        sp.newLevel = Obj<Text>("NewLevel", sp.winScreen).gameObject;

        var crash = Obj<AchTracker_CarpmadanBitir>("NoCrash", root);
        crash.AchevementName = "Carpmadan";
        // A pass adds 50 to Carpmadan; Yavas keeps its tracker's default, which brings it to 100
        // below.
        crash.IncreaseProgressWhenPassed = 50;
        var slow = Obj<AchTracker_Under30km>("Under30", root);
        slow.AchevementName = "Yavas";
        crash.IsFailable = slow.IsFailable = true;
        root.SetActive(true);
        // 1.5 seconds lets sign-in finish and the achievements load from the platform.
        UnityHost.Run(1.5f);
        return sp;
    }

    [Fact]
    public void TrackersCompleteOrFailPerLevel_ProgressReported_PageOpens()
    {
        var sp = Level(0);
        var ach = AchievementManager.Instance.Achievements;
        // Title and current value come from the platform entry, 50 percent for ach_crash.
        Assert.Equal(("No crash", 50), (ach[0].Title, ach[0].CurrentValue));

        // The collision fails Carpmadan, while 25 km/h keeps Yavas under 30.
        sp.collide();
        RCC_SceneManager.Instance.activePlayerVehicle.speed = 25;
        UnityHost.Step();
        // Skipping ends the level as passed, so Carpmadan stays at 50 and Yavas reaches 100; both
        // are reported to the platform.
        sp.SkipLevel();

        Assert.Equal((50, 100), (ach[0].CurrentValue, ach[1].CurrentValue));
        var platform = PlayGamesPlatform.Instance.Achievements;
        Assert.Equal(new[] { 50d, 100d }, platform.Select(a => a.percentCompleted));

        Obj<AchievementButton>("AchButton").OpenAchievements();
        Assert.Equal(new[] { "achievements" }, PlayGamesPlatform.Instance.ShownScreens);
    }

    [Fact]
    public void LostLevelFailsEveryTracker_NothingReported()
    {
        var sp = Level(3);
        // The limit is 3 s, and the 1.5 s in Level plus 2 s here makes 3.5 s, so the level is
        // lost.
        UnityHost.Run(2);

        // Lost (paused); the lose screen's skip button still ends the level as won.
        Assert.Equal(0, Time.timeScale);
        sp.SkipLevel();
        // The loss fails both trackers, so neither value moves even though SkipLevel then counts
        // the level as won.
        Assert.Equal((50, 0), (AchievementManager.Instance.Achievements[0].CurrentValue, AchievementManager.Instance.Achievements[1].CurrentValue));
        Assert.Equal(new[] { 50d, 0d }, PlayGamesPlatform.Instance.Achievements.Select(a => a.percentCompleted));
    }
}
