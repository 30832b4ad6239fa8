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
        var root = Obj("Canvas");
        var canvas = root.AddComponent<Canvas>();
        canvas.enabled = false;
        var mc = root.AddComponent<MenuController>();
        (mc.mainMenu, mc.garajMenu, mc.levelMenu, mc.ses) = (Obj("main", root), Obj("garaj", root), Obj("level", root), Obj("ses", root));
        mc.levelMenu.AddComponent<LevelMenuController>();
        Obj("open", mc.ses);
        Obj("close", mc.ses).SetActive(false);
        mc.firstScreen = Obj("dil", root);
        mc.firstScreen.SetActive(false);
        mc.firstScreen.AddComponent<FirstScreenController>().mainCanvas = canvas;
        (mc.menuOpenTime, mc.garajOpenTime, mc.levelOpenTime, mc.menuReturnTime) = (1, 2, 1.5f, 0.5f);
        cam.SetActive(true);
        root.SetActive(true);
        UnityHost.Step();
        return (mc, anim, canvas);
    }

    [Fact] // first run: language screen, menus shown after their camera moves, sound on
    public void Job9_MainMenuOpensAfterDelaysWithCameraFlags()
    {
        var (mc, anim, canvas) = MainMenu();
        Assert.True(mc.firstScreen.activeSelf && !canvas.enabled && !Database.Instance.first);
        Assert.True(anim.GetBool("IsMainMenuOpen") && !mc.mainMenu.activeSelf && AudioListener.volume == 1);
        UnityHost.Run(1.05f);
        Assert.True(mc.mainMenu.activeSelf);
        Tap(mc.firstScreen.GetComponent<FirstScreenController>().Close);
        Assert.True(canvas.enabled && !mc.firstScreen.activeSelf);
        Tap(mc.OpenGarajMenu);
        Assert.True(anim.GetBool("IsGarajOpen") && !anim.GetBool("IsMainMenuOpen") && !mc.mainMenu.activeSelf);
        UnityHost.Run(1.9f);
        Assert.False(mc.garajMenu.activeSelf);
        UnityHost.Run(0.2f);
        Assert.True(mc.garajMenu.activeSelf);
        Tap(mc.OpenLevelMenu);
        UnityHost.Run(1.6f);
        Assert.True(anim.GetBool("IsLevelOpen") && mc.levelMenu.activeSelf && !mc.garajMenu.activeSelf);
        Tap(mc.ReturnMainMenu);
        UnityHost.Run(0.6f);
        Assert.True(mc.mainMenu.activeSelf && !anim.GetBool("IsLevelOpen"));
        Tap(mc.ToogleMute);
        Assert.True(AudioListener.volume == 0 && !mc.ses.transform.Find("open").gameObject.activeSelf);
        Tap(() => mc.SetQuality(3));
        Tap(mc.Exit);
        Assert.True(Database.Instance.QualityLevel == 3 && UnityHost.QuitRequested);
    }

    [Fact] // later run: no language screen, canvas on at once; a stored mute starts muted
    public void Rules9_LaterRunSkipsLanguageScreenAndKeepsMute()
    {
        Database.Instance.first = false;
        Database.Instance.Mute = true;
        var (mc, _, canvas) = MainMenu();
        Assert.True(canvas.enabled && !mc.firstScreen.activeSelf && AudioListener.volume == 0);
        Assert.True(mc.ses.transform.Find("close").gameObject.activeSelf);
    }

    [Fact] // tabs, quality, mute, one panel at a time, pause holds rewards, like/vote once, policy once
    public void Job10_OptionsPanelsAndPolicy()
    {
        var root = Obj("Menu");
        var o = root.AddComponent<OptionsMenuController>();
        (o.graphics, o.languages, o.general, o.driving, o.ses) = (Obj("g", root), Obj("l", root), Obj("ge", root), Obj("d", root), Obj("ses", root));
        var open = Obj("open", o.ses);
        var p = root.AddComponent<PanelController>();
        (p.options, p.aboutus, p.freegold) = (Obj("o", root), Obj("a", root), Obj("f", root));
        var gold = Obj<Text>("gold", root);
        p.GoldText = gold.gameObject;
        var pp = root.AddComponent<PrivacyPolicy>();
        pp.PolicyPageObject = Obj("policy", root);
        root.SetActive(true);
        UnityHost.Step();
        Tap(o.OpenLanguages);
        Tap(o.OpenDriving);
        Tap(() => o.SetQuality(5));
        Tap(o.ToogleMute);
        Assert.True(!o.graphics.activeSelf && o.languages.activeSelf && o.driving.activeSelf && !o.general.activeSelf);
        Assert.True(Database.Instance.QualityLevel == 5 && AudioListener.volume == 0 && !open.activeSelf);
        Tap(p.Options);
        Tap(p.About);
        Assert.True(p.aboutus.activeSelf && !p.options.activeSelf && !p.freegold.activeSelf);
        Tap(p.About);
        Assert.False(p.aboutus.activeSelf);
        Tap(p.Vote); Tap(p.Vote); Tap(p.LikeFacebook); Tap(p.LikeFacebook);
        Tap(o.Pause);
        UnityHost.Run(11);
        Assert.Equal(2000, Database.Instance.Gold);
        Tap(o.Resume);
        UnityHost.Run(10.1f);
        Assert.True(Database.Instance.Gold == 4500 && gold.text == "4500");
        Tap(pp.Accept);
        Assert.False(pp.PolicyPageObject.activeSelf);
        var prefs = UnityHost.PrefsPath;
        Application.Quit();
        UnityHost.Reset(prefs);
        var again = Obj("Menu");
        var pp2 = again.AddComponent<PrivacyPolicy>();
        pp2.PolicyPageObject = Obj("policy", again);
        again.SetActive(true);
        Assert.False(pp2.PolicyPageObject.activeSelf);
    }

    static int FirstRunQuality()
    {
        Obj<IlkKalite>("boot").gameObject.SetActive(true);
        UnityHost.Step();
        return Database.Instance.QualityLevel;
    }

    static MeshRenderer Lod(GameObject root, bool ground, Material low, Material high)
    {
        var l = Obj<LODMaterial>("lod", root);
        (l.zeminMi, l.low, l.high) = (ground, low, high);
        return l.gameObject.AddComponent<MeshRenderer>();
    }

    [Fact] // fill rate 15000 on 1920x1080 passes 200x but not 320x the screen score: level 4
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
        lvl.SetActive(true);
        UnityHost.Run(0.2f);
        Assert.Equal(120f, cf.kamera.farClipPlane);
        Assert.Equal((20f, 80f, 120f, 120f), (cf.plc.layerCullInfos[2].cullDistance, cf.plc.layerCullInfos[8].cullDistance, cf.plc.layerCullInfos[0].cullDistance, cf.plc.defaultCullDistance));
        Assert.True(road.material == high && ground.material == low);
        Assert.Equal(Color.red, car.sharedMaterial.color);
        Assert.Equal(new Vector2(0, -44), k.kaydirilacak.anchoredPosition);
        car.sharedMaterial.color = Color.white;
        Tap(() => opt.SetQuality(2));
        UnityHost.Run(0.2f);
        Assert.Equal(Color.red, car.sharedMaterial.color);
    }

    [Fact] // no fill rate: weak shader and 64 MB give level 0 whatever the cores; level 5 is used as 4; only the first run picks
    public void Rules27_DeviceScoreBranches()
    {
        (SystemInfo.graphicsShaderLevel, SystemInfo.graphicsMemorySize) = (5, 64);
        Database.Instance.QualityLevel = 2;
        Assert.Equal(0, FirstRunQuality());
        PlayerPrefs.DeleteKey("ilk_kalite");
        SystemInfo.graphicsPixelFillrate = 30000;
        Assert.Equal(4, FirstRunQuality());
        SystemInfo.graphicsPixelFillrate = 100;
        Assert.Equal(4, FirstRunQuality());
    }

    static TimeIndicator Level(GameObject root, float time)
    {
        var sp = Obj<StartPointScript>("start", root);
        sp.gameObject.AddComponent<MeshRenderer>();
        (sp.SpawnBus, sp.lifesystem, sp.time) = (false, false, time);
        (sp.loseScreen, sp.bus, sp.camera) = (Obj("lose", root), Obj<RCC_CarControllerV3>("bus", root).gameObject, Obj<RCC_Camera>("cam", root).gameObject);
        root.AddComponent<RCC_MobileButtons>();
        root.AddComponent<AnalyticsManager>();
        var ti = Obj<TimeIndicator>("time", root);
        ti.text = ti.gameObject.AddComponent<Text>();
        return ti;
    }

    [Fact] // pearls, remaining time, version, horn and turning camera follow their sources
    public void Job29_HudShowsLiveValues()
    {
        var hud = Obj("Hud");
        var pearl = Obj<Text>("pearl", hud);
        pearl.gameObject.AddComponent<PearlIndicator>();
        var ver = Obj<Text>("ver", hud);
        ver.gameObject.AddComponent<ShowVersion>();
        var horn = Obj<AudioSource>("horn", hud);
        var korna = horn.gameObject.AddComponent<Korna>();
        var cam = Obj<GRCamRotate>("garage cam", hud);
        var time = Level(hud, 89.5f);
        hud.SetActive(true);
        Application.version = "2.3";
        ver.SendMessage("OnValidate");
        UnityHost.Step();
        Assert.Equal(("50", "v2.3"), (pearl.text, ver.text));
        Database.Instance.Pearl = 5;
        korna.OnPointerDown(null);
        UnityHost.Run(1.1f);
        Assert.Equal(("05", "1:28"), (pearl.text, time.text.text));
        Assert.Equal(20.1, cam.transform.eulerAngles.y, 1);
        Assert.True(horn.isPlaying);
        korna.OnPointerUp(null);
        UnityHost.Run(19.5f);
        Assert.Equal("1:09", time.text.text);
        Assert.False(horn.isPlaying);
    }

    [Fact] // a level without a time limit hides the time indicator
    public void Rules29_NoTimeLimitHidesIndicator()
    {
        var hud = Obj("Hud");
        var time = Level(hud, 0);
        hud.SetActive(true);
        UnityHost.Run(1.1f);
        Assert.False(time.gameObject.activeSelf);
    }
}
