using System;
using System.Threading;
using Assets.Ralleria;
using Ralleria.Managers;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : TestBase
{
    /// <summary>
    /// Every read and write goes to the one singleton, so a rate set here changes what the chests
    /// under test pay.
    /// </summary>
    static Database GameDatabase => Database.Instance;

    /// <summary>
    /// Each call makes a new button, three texts and an image under the root; names repeat between
    /// calls but the objects are separate, so the two chests never share widgets.
    /// </summary>
    static (Button, Text, Text, Text, Image) ChestWidgets(GameObject root) =>
        (Obj<Button>("b", root), Obj<Text>("t", root), Obj<Text>("m", root), Obj<Text>("g", root), Obj<Image>("c", root));

    /// <summary>
    /// Builds both chest kinds under one root with fixed contents: the timed chest's second text is
    /// its countdown, and the pearl chest's second text is its price.
    /// </summary>
    static (ChestTimer, ChestWithGold) Chests(GameObject root)
    {
        var timedChest = Obj<ChestTimer>("timed", root);
        var pearlChest = Obj<ChestWithGold>("pearl", root);
        (timedChest.ChestButton, timedChest.TimeText, timedChest.MoneyAmount, timedChest.GoldAmount, timedChest.CarImage) = ChestWidgets(root);
        (pearlChest.ChestButton, pearlChest.PriceText, pearlChest.MoneyAmount, pearlChest.GoldAmount, pearlChest.CarImage) = ChestWidgets(root);
        // The free-text object shows while the pearl chest's first opening costs nothing, and is
        // hidden once that opening is used.
        pearlChest.FreeTextObject = Obj("free", root);
        pearlChest.GoldPrice = 30;
        timedChest.Hediyeler = new[] { new Hediye { Money = 100, Gold = 2, CarId = "fiat" } };
        pearlChest.Hediyeler = new[] { new Hediye { Gold = 1 }, new Hediye { Money = 10 } };
        return (timedChest, pearlChest);
    }

    [Fact] // rates 2 (gold), 3 (pearl); timed chest locks 8 h, books a notification; pearl chest free once, then priced
    public void ChestsAndGiftsPayAtTheirRates()
    {
        // With these rates, the timed chest's 100 money adds 200 to Gold and its 2 gold add 6 to
        // Pearl, so the asserted 2200 and 56 start from balances of 2000 and 50.
        GameDatabase.GoldRate = 2;
        GameDatabase.PearlRate = 3;
        var root = Obj("Shop");
        // Both managers sit on the root, so they come alive on the same activation as the chests;
        // the notification the timed chest books is read back from OneSignal.Notifications below.
        root.AddComponent<NotificationManager>();
        root.AddComponent<AnalyticsManager>();
        var (timedChest, pearlChest) = Chests(root);
        var giftGiver = Obj<HediyeVerici>("gift", root);
        timedChest.OneSignalTemplateId = "chest";
        // Limits the gift giver to one payout, which the double Ver(0) below checks.
        giftGiver.Sadece1KereVer = true;
        giftGiver.OlasiHediyeler.Add(new Hediye { Money = 50, FreeMap = true });
        root.SetActive(true);
        // One step lets the activated components start before the first tap.
        UnityHost.Step();
        Tap(timedChest.Kullan);
        Assert.Equal(2200, GameDatabase.Gold);
        Assert.Equal(56, GameDatabase.Pearl);
        // The gift's car is unlocked along with the currencies.
        Assert.True(GameDatabase.CheckBus("fiat"));
        Assert.Equal("100", timedChest.MoneyAmount.text);
        Assert.False(timedChest.ChestButton.interactable);
        // The lock lasts eight hours, and a second may tick between the tap and the read, so
        // either 08:00:00 or 07:59:59 is accepted.
        Assert.Matches("^0(7:59:59|8:00:00)$", timedChest.TimeText.text);
        Assert.Equal("chest", OneSignal.Notifications[^1]["template_id"]);
        // The first pearl-chest opening is free and pays the 1-gold gift, 1 × 3 = 3 pearls for 59;
        // the chest then swaps the free label for its price of 30.
        Tap(pearlChest.Kullan);
        Assert.Equal(59, GameDatabase.Pearl);
        Assert.False(pearlChest.FreeTextObject.activeSelf);
        Assert.Equal("30", pearlChest.PriceText.text);
        // The second opening charges the price, 59 − 30 = 29 pearls, and pays the 10-money gift,
        // 10 × 2 = 20 for 2220; with 29 below 30 the button turns off.
        Tap(pearlChest.Kullan);
        Assert.Equal(2220, GameDatabase.Gold);
        Assert.Equal(29, GameDatabase.Pearl);
        Assert.False(pearlChest.ChestButton.interactable);
        // Raising pearls to 40 turns the button back on with no tap, so the chest follows the
        // pearl balance as it changes.
        GameDatabase.Pearl = 40;
        Assert.True(pearlChest.ChestButton.interactable);
        // Tapped twice but paid once: 50 money × 2 adds 100 for 2320, and the free map count
        // reaches 1.
        Tap(() => giftGiver.Ver(0));
        Tap(() => giftGiver.Ver(0));
        Assert.Equal(2320, GameDatabase.Gold);
        Assert.Equal(1, GameDatabase.FreeMap);
    }

    [Fact] // timed lock outlives a re-enable, ends after its period, holds offline
    public void Rules14_TimedLock()
    {
        // A last opening seven hours ago leaves one hour of the eight-hour lock, read as 00:59:5x
        // once 0.2 s have run.
        GameDatabase.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-7);
        var root = Obj("Shop");
        var (timedChest, _) = Chests(root);
        int opened = 0;
        // Counts each raise of the unlock event; the test expects two by the end.
        UnityHost.Wire(timedChest.HediyeninKilidAcildi, () => opened++);
        root.SetActive(true);
        UnityHost.Run(0.2f);
        Assert.False(timedChest.ChestButton.interactable);
        Assert.StartsWith("00:59:5", timedChest.TimeText.text);
        // The stored time is moved past the eight-hour lock, and the component is disabled and
        // enabled again; after 0.2 s the chest is open, with the button on and the countdown
        // blank.
        GameDatabase.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-9);
        timedChest.enabled = false;
        timedChest.enabled = true;
        UnityHost.Run(0.2f);
        Assert.True(timedChest.ChestButton.interactable);
        Assert.Equal("", timedChest.TimeText.text);
        Assert.Equal(2, opened);
        // With no network, the button turns off again within a second even though the lock has
        // ended.
        Application.internetReachability = NetworkReachability.NotReachable;
        UnityHost.Run(1);
        Assert.False(timedChest.ChestButton.interactable);
    }

    [Fact] // video, social, warning, cheat gold paid once each; daily countdown shows, then hides
    public void SmallRewardsArePaidOnceEach()
    {
        // Only GoldRate is set here; the asserted totals show the video reward's 300 arriving
        // unscaled, while the Facebook reward of 100 adds 200.
        GameDatabase.GoldRate = 2;
        var root = Obj("Menu");
        var videoReward = Obj<VideoOdul>("video", root);
        // These are the children the video reward works with; the badge under the frame shows
        // while the reward is unclaimed and is hidden after payment, as the asserts at each end
        // check.
        Obj("i", videoReward.gameObject);
        var frame = Obj("f", videoReward.gameObject);
        Obj("x", frame);
        var badge = Obj("b", frame);
        var databaseManager = root.AddComponent<DBManager>();
        var warningGift = root.AddComponent<WarningGift>();
        videoReward.VideoID = "v1";
        databaseManager.fg_facebook = 100;
        warningGift.GiftPrice = 50;
        databaseManager.SosyalButonlarAcik = new[] { Obj("fb", root), Obj("in", root), Obj("an", root) };
        databaseManager.SosyalButonlarKapali = new[] { Obj("fbx", root), Obj("inx", root), Obj("anx", root) };
        // The closed variants start hidden, so the later assert can see the Facebook one being
        // turned on.
        foreach (var closedButton in databaseManager.SosyalButonlarKapali)
            closedButton.SetActive(false);
        var dailyCounter = Obj<GunlukAracSayac>("daily", root);
        var clock = Obj<Text>("t", dailyCounter.gameObject);
        // The counter starts hidden, and Hazir below is what brings it up.
        dailyCounter.gameObject.SetActive(false);
        root.SetActive(true);
        UnityHost.Step();
        Assert.True(badge.activeSelf);
        // Sets 300 money and 5 gold on the video reward; the payout lands between 9.9 and 10.1 s
        // after the tap, adding 300 Gold and 5 Pearl.
        videoReward.OdulBelirle(300);
        videoReward.AltinlBelirle(5);
        Tap(videoReward.VideoOdulu);
        UnityHost.Run(9.9f);
        Assert.Equal(2000, GameDatabase.Gold);
        UnityHost.Run(0.2f);
        Assert.Equal(2300, GameDatabase.Gold);
        Assert.Equal(55, GameDatabase.Pearl);
        Assert.False(badge.activeSelf);
        // The second tap pays nothing: 2300 + 200 = 2500.
        Tap(databaseManager.GiftFacebook);
        Tap(databaseManager.GiftFacebook);
        Assert.Equal(2500, GameDatabase.Gold);
        // After about three seconds, the Facebook button swaps to its closed variant.
        UnityHost.Run(3.1f);
        Assert.True(databaseManager.SosyalButonlarKapali[0].activeSelf);
        Assert.False(databaseManager.SosyalButonlarAcik[0].activeSelf);
        // The warning gift tapped twice and the cheat GiveGold(50) together add 200, from 2500 to
        // 2700; OpenAllLevels unlocks up to the last configured level.
        Tap(warningGift.Gift);
        Tap(warningGift.Gift);
        Tap(() => databaseManager.GiveGold(50));
        Tap(databaseManager.OpenAllLevels);
        Assert.Equal(2700, GameDatabase.Gold);
        Assert.True(GameDatabase.CheckLevel(GameConfigs.Levels[^1]));
        // The stored tick count is one day ago plus two seconds, so about a second of a one-day
        // wait is left when the counter reads it, shown as 00:00:01.
        PlayerPrefs.SetString("LoadingLevelDaily", DateTime.Now.AddDays(-1).AddSeconds(2).Ticks.ToString());
        dailyCounter.Hazir();
        UnityHost.Step();
        Assert.True(dailyCounter.gameObject.activeSelf);
        Assert.Equal("00:00:01", clock.text);
        // Real time has to pass because the countdown reads the system clock; 1.1 s of sleep plus
        // one engine second end it and hide the counter.
        Thread.Sleep(1100);
        UnityHost.Run(1);
        Assert.False(dailyCounter.gameObject.activeSelf);
    }
}
