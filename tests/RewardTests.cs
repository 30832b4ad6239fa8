using System;
using System.Threading;
using Assets.Ralleria;
using Ralleria.Managers;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class RewardTests : TestBase
{
    static Database Db => Database.Instance;
    static void Tap(UnityAction a) { var b = Obj<Button>("tap"); UnityHost.Wire(b.onClick, a); b.onClick.Invoke(); }

    static (Button, Text, Text, Text, Image) Ui(GameObject r) => (Obj<Button>("b", r), Obj<Text>("t", r), Obj<Text>("m", r), Obj<Text>("g", r), Obj<Image>("c", r));

    static (ChestTimer, ChestWithGold) Chests(GameObject r)
    {
        var t = Obj<ChestTimer>("timed", r); var g = Obj<ChestWithGold>("pearl", r);
        (t.ChestButton, t.TimeText, t.MoneyAmount, t.GoldAmount, t.CarImage) = Ui(r);
        (g.ChestButton, g.PriceText, g.MoneyAmount, g.GoldAmount, g.CarImage) = Ui(r);
        (g.FreeTextObject, g.GoldPrice) = (Obj("free", r), 30);
        t.Hediyeler = new[] { new Hediye { Money = 100, Gold = 2, CarId = "fiat" } };
        g.Hediyeler = new[] { new Hediye { Gold = 1 }, new Hediye { Money = 10 } };
        return (t, g);
    }

    [Fact] // rates 2 (gold), 3 (pearl); timed chest locks 8 h, books a notification; pearl chest free once, then priced
    public void Job14_ChestsAndGifts()
    {
        (Db.GoldRate, Db.PearlRate) = (2, 3);
        var r = Obj("Shop"); r.AddComponent<NotificationManager>(); r.AddComponent<AnalyticsManager>();
        var (t, g) = Chests(r);
        var v = Obj<HediyeVerici>("gift", r);
        (t.OneSignalTemplateId, v.Sadece1KereVer) = ("chest", true);
        v.OlasiHediyeler.Add(new Hediye { Money = 50, FreeMap = true });
        r.SetActive(true); UnityHost.Step();
        Tap(t.Kullan);
        Assert.True(Db.Gold == 2200 && Db.Pearl == 56 && Db.CheckBus("fiat") && t.MoneyAmount.text == "100" && !t.ChestButton.interactable);
        Assert.Matches("^0(7:59:59|8:00:00)$", t.TimeText.text);
        Assert.Equal("chest", OneSignal.Notifications[^1]["template_id"]);
        Tap(g.Kullan); Assert.True(Db.Pearl == 59 && !g.FreeTextObject.activeSelf && g.PriceText.text == "30");
        Tap(g.Kullan); Assert.True(Db.Gold == 2220 && Db.Pearl == 29 && !g.ChestButton.interactable);
        Db.Pearl = 40; Assert.True(g.ChestButton.interactable);
        Tap(() => v.Ver(0)); Tap(() => v.Ver(0));
        Assert.True(Db.Gold == 2320 && Db.FreeMap == 1);
    }

    [Fact] // timed lock outlives a re-enable, ends after its period, holds offline
    public void Rules14_TimedLock()
    {
        Db.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-7);
        var r = Obj("Shop"); var (t, _) = Chests(r);
        int opened = 0; UnityHost.Wire(t.HediyeninKilidAcildi, () => opened++);
        r.SetActive(true); UnityHost.Run(0.2f);
        Assert.True(!t.ChestButton.interactable && t.TimeText.text.StartsWith("00:59:5"));
        Db.HediyeSandigiSonVerilmeTarihi = DateTime.UtcNow.AddHours(-9);
        t.enabled = false; t.enabled = true; UnityHost.Run(0.2f);
        Assert.True(t.ChestButton.interactable && t.TimeText.text == "" && opened == 2);
        Application.internetReachability = NetworkReachability.NotReachable; UnityHost.Run(1);
        Assert.False(t.ChestButton.interactable);
    }

    [Fact] // video, social, warning, cheat gold paid once each; daily countdown shows, then hides
    public void Job15_SmallRewards()
    {
        Db.GoldRate = 2;
        var r = Obj("Menu");
        var vo = Obj<VideoOdul>("video", r);
        Obj("i", vo.gameObject); var frame = Obj("f", vo.gameObject); Obj("x", frame); var badge = Obj("b", frame);
        var db = r.AddComponent<DBManager>(); var w = r.AddComponent<WarningGift>();
        (vo.VideoID, db.fg_facebook, w.GiftPrice) = ("v1", 100, 50);
        db.SosyalButonlarAcik = new[] { Obj("fb", r), Obj("in", r), Obj("an", r) };
        db.SosyalButonlarKapali = new[] { Obj("fbx", r), Obj("inx", r), Obj("anx", r) };
        foreach (var x in db.SosyalButonlarKapali) x.SetActive(false);
        var daily = Obj<GunlukAracSayac>("daily", r); var clock = Obj<Text>("t", daily.gameObject); daily.gameObject.SetActive(false);
        r.SetActive(true); UnityHost.Step();
        Assert.True(badge.activeSelf);
        vo.OdulBelirle(300); vo.AltinlBelirle(5); Tap(vo.VideoOdulu);
        UnityHost.Run(9.9f); Assert.Equal(2000, Db.Gold);
        UnityHost.Run(0.2f); Assert.True(Db.Gold == 2300 && Db.Pearl == 55 && !badge.activeSelf);
        Tap(db.GiftFacebook); Tap(db.GiftFacebook); UnityHost.Run(3.1f);
        Assert.True(Db.Gold == 2500 && db.SosyalButonlarKapali[0].activeSelf && !db.SosyalButonlarAcik[0].activeSelf);
        Tap(w.Gift); Tap(w.Gift); Tap(() => db.GiveGold(50)); Tap(db.OpenAllLevels);
        Assert.True(Db.Gold == 2700 && Db.CheckLevel(GameConfigs.Levels[^1]));
        PlayerPrefs.SetString("LoadingLevelDaily", DateTime.Now.AddDays(-1).AddSeconds(2).Ticks.ToString());
        daily.Hazir(); UnityHost.Step();
        Assert.True(daily.gameObject.activeSelf && clock.text == "00:00:01");
        Thread.Sleep(1100); UnityHost.Run(1); Assert.False(daily.gameObject.activeSelf);
    }
}
