using Assets.Ralleria;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9 (main menu), 10 (options and panels), 27 (quality and view), 29 (HUD).</summary>
public class MenuTests : TestBase
{
    static void Tap(UnityAction a) { var b = Obj<Button>("tap"); UnityHost.Wire(b.onClick, a); b.onClick.Invoke(); }

    static (MenuController, Animator, Canvas) MainMenu()
    {
        var cam = Obj("Main Camera");
        cam.AddComponent<RectTransform>();
        var anim = cam.AddComponent<Animator>();
        cam.AddComponent<Menu>();
        var r = Obj("Canvas");
        var canvas = r.AddComponent<Canvas>();
        canvas.enabled = false;
        var m = r.AddComponent<MenuController>();
        (m.mainMenu, m.garajMenu, m.levelMenu, m.ses, m.firstScreen) = (Obj("main", r), Obj("garaj", r), Obj("level", r), Obj("ses", r), Obj("dil", r));
        m.levelMenu.AddComponent<LevelMenuController>();
        Obj("open", m.ses);
        Obj("close", m.ses).SetActive(false);
        m.firstScreen.SetActive(false);
        m.firstScreen.AddComponent<FirstScreenController>().mainCanvas = canvas;
        (m.menuOpenTime, m.garajOpenTime, m.levelOpenTime, m.menuReturnTime) = (1, 2, 1.5f, 0.5f);
        cam.SetActive(true); r.SetActive(true); UnityHost.Step();
        return (m, anim, canvas);
    }

    [Fact] // first run: language screen, sound on, each menu shown once its camera move is over
    public void Job9_MainMenuOpensAfterDelaysWithCameraFlags()
    {
        var (m, anim, canvas) = MainMenu();
        Assert.True(m.firstScreen.activeSelf && !canvas.enabled && !Database.Instance.first && AudioListener.volume == 1);
        Assert.True(anim.GetBool("IsMainMenuOpen") && !m.mainMenu.activeSelf);
        UnityHost.Run(1.05f);
        Assert.True(m.mainMenu.activeSelf);
        Tap(m.firstScreen.GetComponent<FirstScreenController>().Close);
        Assert.True(canvas.enabled && !m.firstScreen.activeSelf);
        Tap(m.OpenGarajMenu);
        Assert.True(anim.GetBool("IsGarajOpen") && !anim.GetBool("IsMainMenuOpen") && !m.mainMenu.activeSelf);
        UnityHost.Run(1.9f);
        Assert.False(m.garajMenu.activeSelf);
        UnityHost.Run(0.2f);
        Assert.True(m.garajMenu.activeSelf);
        Tap(m.OpenLevelMenu); UnityHost.Run(1.6f);
        Assert.True(anim.GetBool("IsLevelOpen") && m.levelMenu.activeSelf && !m.garajMenu.activeSelf);
        Tap(m.ReturnMainMenu); UnityHost.Run(0.6f);
        Assert.True(m.mainMenu.activeSelf && !anim.GetBool("IsLevelOpen"));
        Tap(m.ToogleMute); Tap(() => m.SetQuality(3)); Tap(m.Exit);
        Assert.True(AudioListener.volume == 0 && !m.ses.transform.Find("open").gameObject.activeSelf);
        Assert.True(Database.Instance.QualityLevel == 3 && UnityHost.QuitRequested);
    }

    [Fact] // later run: no language screen, canvas on at once; a stored mute starts muted
    public void Rules9_LaterRunSkipsLanguageScreenAndKeepsMute()
    {
        (Database.Instance.first, Database.Instance.Mute) = (false, true);
        var (m, _, canvas) = MainMenu();
        Assert.True(canvas.enabled && !m.firstScreen.activeSelf && AudioListener.volume == 0 && m.ses.transform.Find("close").gameObject.activeSelf);
    }

    static PrivacyPolicy Policy(GameObject r) { var p = r.AddComponent<PrivacyPolicy>(); p.PolicyPageObject = Obj("policy", r); return p; }

    [Fact] // tabs, quality, mute, one panel at a time, pause holds the delayed gold, like/vote once, policy once
    public void Job10_OptionsPanelsAndPolicy()
    {
        var r = Obj("Menu");
        var o = r.AddComponent<OptionsMenuController>();
        (o.graphics, o.languages, o.general, o.driving, o.ses) = (Obj("g", r), Obj("l", r), Obj("ge", r), Obj("d", r), Obj("ses", r));
        var open = Obj("open", o.ses);
        var p = r.AddComponent<PanelController>();
        (p.options, p.aboutus, p.freegold) = (Obj("o", r), Obj("a", r), Obj("f", r));
        var gold = Obj<Text>("gold", r);
        p.GoldText = gold.gameObject;
        var pp = Policy(r);
        r.SetActive(true); UnityHost.Step();
        Tap(o.OpenLanguages); Tap(o.OpenDriving); Tap(() => o.SetQuality(5)); Tap(o.ToogleMute);
        Assert.True(!o.graphics.activeSelf && o.languages.activeSelf && o.driving.activeSelf && !o.general.activeSelf);
        Assert.True(Database.Instance.QualityLevel == 5 && AudioListener.volume == 0 && !open.activeSelf);
        Tap(p.Options); Tap(p.About);
        Assert.True(p.aboutus.activeSelf && !p.options.activeSelf && !p.freegold.activeSelf);
        Tap(p.About);
        Assert.False(p.aboutus.activeSelf);
        Tap(p.Vote); Tap(p.Vote); Tap(p.LikeFacebook); Tap(p.LikeFacebook); Tap(o.Pause);
        UnityHost.Run(11);
        Assert.Equal(2000, Database.Instance.Gold);
        Tap(o.Resume); UnityHost.Run(10.1f);
        Assert.True(Database.Instance.Gold == 4500 && gold.text == "4500");
        Tap(pp.Accept);
        Assert.False(pp.PolicyPageObject.activeSelf);
        var prefs = UnityHost.PrefsPath;
        Application.Quit(); UnityHost.Reset(prefs);
        var again = Obj("Menu");
        pp = Policy(again);
        again.SetActive(true);
        Assert.False(pp.PolicyPageObject.activeSelf);
    }

    static int FirstRunQuality() { Obj<IlkKalite>("boot").gameObject.SetActive(true); UnityHost.Step(); return Database.Instance.QualityLevel; }

    static MeshRenderer Lod(GameObject r, bool ground, Material low, Material high)
    {
        var l = Obj<LODMaterial>("lod", r);
        (l.zeminMi, l.low, l.high) = (ground, low, high);
        return l.gameObject.AddComponent<MeshRenderer>();
    }

    [Fact] // fill rate 15000 at 1920x1080 beats 200 but not 320 screen scores: level 4
    public void Job27_FirstRunQualityDrivesDistancesAndMaterials()
    {
        SystemInfo.graphicsPixelFillrate = 15000;
        Assert.Equal(4, FirstRunQuality());
        var lvl = Obj("Level");
        lvl.AddComponent<LevelLoader>();
        var cf = lvl.AddComponent<CameraFar>();
        (cf.kamera, cf.plc) = (Obj<Camera>("cam", lvl), lvl.AddComponent<PerLayerCulling>());
        Material low = new Material(), high = new Material();
        var road = Lod(lvl, false, low, high);
        var ground = Lod(lvl, true, low, high);
        var car = Obj<MeshRenderer>("car", lvl);
        car.gameObject.AddComponent<CarColor>().carColors = new[] { Color.red };
        var opt = Obj<OptionsMenuController>("options", lvl);
        var k = lvl.AddComponent<iPhoneXKaydirici>();
        (k.iphoneXMi, k.kaydirilacak, k.hedef) = (true, Obj<RectTransform>("bar", lvl), new Vector2(0, -44));
        lvl.SetActive(true); UnityHost.Run(0.2f);
        var plc = cf.plc.layerCullInfos;
        Assert.Equal((120f, 20f, 80f, 120f, 120f), (cf.kamera.farClipPlane, plc[2].cullDistance, plc[8].cullDistance, plc[0].cullDistance, cf.plc.defaultCullDistance));
        Assert.True(road.material == high && ground.material == low);
        Assert.Equal((Color.red, new Vector2(0, -44)), (car.sharedMaterial.color, k.kaydirilacak.anchoredPosition));
        car.sharedMaterial.color = Color.white;
        Tap(() => opt.SetQuality(2)); UnityHost.Run(0.2f);
        Assert.Equal(Color.red, car.sharedMaterial.color);
    }

    [Fact] // no fill rate: weak shader and 64 MB give 0 whatever the cores; 5 is used as 4; later runs keep the level
    public void Rules27_DeviceScoreBranches()
    {
        (SystemInfo.graphicsShaderLevel, SystemInfo.graphicsMemorySize, Database.Instance.QualityLevel) = (5, 64, 2);
        Assert.Equal(0, FirstRunQuality());
        PlayerPrefs.DeleteKey("ilk_kalite");
        SystemInfo.graphicsPixelFillrate = 30000;
        Assert.Equal(4, FirstRunQuality());
        SystemInfo.graphicsPixelFillrate = 100;
        Assert.Equal(4, FirstRunQuality());
    }

    static TimeIndicator Level(GameObject r, float time)
    {
        var sp = Obj<StartPointScript>("start", r);
        sp.gameObject.AddComponent<MeshRenderer>();
        (sp.SpawnBus, sp.lifesystem, sp.time) = (false, false, time);
        (sp.loseScreen, sp.bus, sp.camera) = (Obj("lose", r), Obj<RCC_CarControllerV3>("bus", r).gameObject, Obj<RCC_Camera>("cam", r).gameObject);
        r.AddComponent<RCC_MobileButtons>();
        r.AddComponent<AnalyticsManager>();
        var ti = Obj<TimeIndicator>("time", r);
        ti.text = ti.gameObject.AddComponent<Text>();
        return ti;
    }

    [Fact] // pearls, time left, version, horn and turning garage camera follow their sources
    public void Job29_HudShowsLiveValues()
    {
        var hud = Obj("Hud");
        var pearl = Obj<Text>("pearl", hud);
        pearl.gameObject.AddComponent<PearlIndicator>();
        var ver = Obj<Text>("ver", hud);
        ver.gameObject.AddComponent<ShowVersion>();
        var horn = Obj<AudioSource>("horn", hud);
        var korna = horn.gameObject.AddComponent<Korna>();
        var cam = Obj<GRCamRotate>("cam", hud);
        var time = Level(hud, 89.5f);
        hud.SetActive(true);
        Application.version = "2.3";
        ver.SendMessage("OnValidate");
        UnityHost.Step();
        Assert.Equal(("50", "v2.3"), (pearl.text, ver.text));
        Database.Instance.Pearl = 5;
        korna.OnPointerDown(null);
        UnityHost.Run(1.1f);
        Assert.True(horn.isPlaying);
        Assert.Equal(("05", "1:28"), (pearl.text, time.text.text));
        Assert.Equal(20.1, cam.transform.eulerAngles.y, 1);
        korna.OnPointerUp(null);
        UnityHost.Run(19.5f);
        Assert.True(time.text.text == "1:09" && !horn.isPlaying);
    }

    [Fact] // a level without a time limit hides the time indicator
    public void Rules29_NoTimeLimitHidesIndicator()
    {
        var hud = Obj("Hud");
        var time = Level(hud, 0);
        hud.SetActive(true); UnityHost.Run(1.1f);
        Assert.False(time.gameObject.activeSelf);
    }
}
