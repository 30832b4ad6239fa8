using System;
using System.Linq;
using System.Threading;
using Assets.Ralleria;
using Ralleria.Managers;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14 (chests and gifts) and 15 (small rewards).</summary>
public class RewardTests : TestBase
{
    static void Tap(UnityAction a) { var b = Obj<Button>("tap"); UnityHost.Wire(b.onClick, a); b.onClick.Invoke(); }
    static Database Db => Database.Instance;

    static ChestTimer Timed(GameObject root)
    {
        var t = Obj<ChestTimer>("timed", root);
        t.Hediyeler = new[] { new Hediye { Money = 100, Gold = 2, CarId = "fiat" } };
        (t.ChestButton, t.TimeText, t.MoneyAmount, t.GoldAmount, t.CarImage) = (Obj<Button>("b", root), Obj<Text>("t", root), Obj<Text>("m", root), Obj<Text>("g", root), Obj<Image>("c", root));
        return t;
    }

    static ChestWithGold Pearly(GameObject root)
    {
        var g = Obj<ChestWithGold>("pearl", root);
        g.GoldPrice = 30;
        g.Hediyeler = new[] { new Hediye { Gold = 1 }, new Hediye { Money = 10 } };
        (g.ChestButton, g.PriceText, g.MoneyAmount, g.GoldAmount, g.CarImage, g.FreeTextObject) = (Obj<Button>("b", root), Obj<Text>("p", root), Obj<Text>("m", root), Obj<Text>("g", root), Obj<Image>("c", root), Obj("free", root));
        return g;
    }

    [Fact] // gold x GoldRate 2, pearls x PearlRate 3; timed chest locks 8 h and books its notification
    public void Job14_ChestsAndGiftsPayAtRates()
    {
        (Db.GoldRate, Db.PearlRate) = (2, 3);
        var root = Obj("Shop");
        root.AddComponent<NotificationManager>();
        root.AddComponent<AnalyticsManager>();
        var t = Timed(root);
        t.OneSignalTemplateId = "chest";
        var g = Pearly(root);
        var v = Obj<HediyeVerici>("gift", root);
        v.Sadece1KereVer = true;
        v.OlasiHediyeler.Add(new Hediye { Money = 50, FreeMap = true });
        root.SetActive(true);
        UnityHost.Step();
        Tap(t.Kullan);
        Assert.True(Db.Gold == 2200 && Db.Pearl == 56 && Db.CheckBus("fiat") && t.MoneyAmount.text == "100");
        Assert.False(t.ChestButton.interactable);
        Assert.Matches("^0(7:59:59|8:00:00)$", t.TimeText.text);
        Assert.Equal("chest", OneSignal.Notifications.Last()["template_id"]);
        Assert.True(g.FreeTextObject.activeSelf && !g.PriceText.gameObject.activeSelf);
        Tap(g.Kullan);
        Assert.True(Db.Pearl == 59 && !g.FreeTextObject.activeSelf && g.PriceText.text == "30");
        Tap(g.Kullan);
        Assert.True(Db.Gold == 2220 && Db.Pearl == 29 && !g.ChestButton.interactable);
        Tap(() => v.Ver(0));
        Tap(() => v.Ver(0));
        Assert.True(Db.Gold == 2320 && Db.FreeMap == 1);
    }

    [Fact] // the lock outlives a reload, ends after the period, holds offline; the pearl chest follows the pearls
    public void Rules14_ChestLocksFollowTimeAndPearls()
    {
        Db.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-7);
        (Db.GoldSandikKullanimAdedi, Db.Pearl) = (1, 10);
        var root = Obj("Shop");
        var t = Timed(root);
        var g = Pearly(root);
        int opened = 0, locked = 0;
        UnityHost.Wire(t.HediyeninKilidAcildi, () => opened++);
        UnityHost.Wire(g.HediyeKilitlendi, () => locked++);
        root.SetActive(true);
        UnityHost.Run(0.2f);
        Assert.True(!t.ChestButton.interactable && t.TimeText.text.StartsWith("00:59:5"));
        Db.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-9);
        t.enabled = false;
        t.enabled = true;
        UnityHost.Run(0.2f);
        Assert.True(t.ChestButton.interactable && t.TimeText.text == "" && opened == 2);
        Application.internetReachability = NetworkReachability.NotReachable;
        UnityHost.Run(1);
        Assert.False(t.ChestButton.interactable);
        Assert.True(!g.ChestButton.interactable && locked == 1);
        Db.Pearl = 40;
        Assert.True(g.ChestButton.interactable);
        Db.Pearl = 20;
        Assert.True(!g.ChestButton.interactable && locked == 2);
    }

    static (VideoOdul, GameObject) Video(GameObject root)
    {
        var vo = Obj<VideoOdul>("video", root);
        vo.VideoID = "v1";
        Obj("icon", vo.gameObject);
        var frame = Obj("frame", vo.gameObject);
        Obj("x", frame);
        return (vo, Obj("badge", frame));
    }

    static DBManager Social(GameObject root)
    {
        var db = root.AddComponent<DBManager>();
        db.fg_facebook = 100;
        db.SosyalButonlarAcik = new[] { Obj("fb", root), Obj("in", root), Obj("an", root) };
        db.SosyalButonlarKapali = new[] { Obj("fbx", root), Obj("inx", root), Obj("anx", root) };
        foreach (var x in db.SosyalButonlarKapali) x.SetActive(false);
        return db;
    }

    [Fact] // video, social, warning and cheat gold paid once each; the daily countdown shows, then hides
    public void Job15_SmallRewardsPaidOnce()
    {
        Db.GoldRate = 2;
        var root = Obj("Menu");
        var (vo, badge) = Video(root);
        var db = Social(root);
        var w = root.AddComponent<WarningGift>();
        w.GiftPrice = 50;
        var daily = Obj<GunlukAracSayac>("daily", root);
        var clock = Obj<Text>("t", daily.gameObject);
        daily.gameObject.SetActive(false);
        root.SetActive(true);
        UnityHost.Step();
        Assert.True(badge.activeSelf);
        vo.OdulBelirle(300);
        vo.AltinlBelirle(5);
        Tap(vo.VideoOdulu);
        UnityHost.Run(9.9f);
        Assert.Equal(2000, Db.Gold);
        UnityHost.Run(0.2f);
        Assert.True(Db.Gold == 2300 && Db.Pearl == 55 && !badge.activeSelf);
        Tap(db.GiftFacebook);
        Tap(db.GiftFacebook);
        UnityHost.Run(3.1f);
        Assert.True(Db.Gold == 2500 && db.SosyalButonlarKapali[0].activeSelf && !db.SosyalButonlarAcik[0].activeSelf);
        Tap(w.Gift);
        Tap(w.Gift);
        Tap(() => db.GiveGold(50));
        Tap(db.OpenAllLevels);
        Assert.True(Db.Gold == 2700 && Db.CheckLevel(GameConfigs.Levels.Last()));
        PlayerPrefs.SetString("LoadingLevelDaily", DateTime.Now.AddDays(-1).AddSeconds(2).Ticks.ToString());
        daily.Hazir();
        UnityHost.Step();
        Assert.True(daily.gameObject.activeSelf && clock.text == "00:00:01");
        Thread.Sleep(1100);
        UnityHost.Run(1);
        Assert.False(daily.gameObject.activeSelf);
    }

    [Fact] // claims of an earlier run stay: buttons show them and nothing is paid again; a pause saves
    public void Rules15_ClaimedRewardsStayClaimed()
    {
        (Db.fg_facebook, Db.fg_vote) = (true, true);
        PlayerPrefs.SetInt("video_odul_idv1", 1);
        var root = Obj("Menu");
        var (_, badge) = Video(root);
        var db = Social(root);
        var w = root.AddComponent<WarningGift>();
        w.GiftPrice = 50;
        root.SetActive(true);
        UnityHost.Step();
        Assert.True(!badge.activeSelf && db.SosyalButonlarKapali[0].activeSelf && !db.SosyalButonlarAcik[0].activeSelf);
        Tap(db.GiftFacebook);
        Tap(w.Gift);
        UnityHost.Run(3.1f);
        Assert.Equal(2000, Db.Gold);
        UnityHost.SendPause(true);
        UnityHost.SendPause(false);
        Assert.Equal(1, Db.LocalKayitVersiyon);
    }
}
