using Assets.Ralleria;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestBase
{
    static Database Db => Database.Instance;
    static void Tap(UnityAction a) { var b = Obj<Button>("tap"); UnityHost.Wire(b.onClick, a); b.onClick.Invoke(); }
    static bool On(GameObject g, string n) => g.transform.Find(n).gameObject.activeSelf;

    static (MenuController, Animator, Canvas) MainMenu()
    {
        var cam = Obj("Main Camera");
        cam.AddComponent<RectTransform>(); var anim = cam.AddComponent<Animator>(); cam.AddComponent<Menu>();
        var r = Obj("Canvas"); var canvas = r.AddComponent<Canvas>(); var m = r.AddComponent<MenuController>();
        (m.mainMenu, m.garajMenu, m.levelMenu, m.ses, m.firstScreen) = (Obj("main", r), Obj("garaj", r), Obj("level", r), Obj("ses", r), Obj("dil", r));
        (m.menuOpenTime, m.garajOpenTime, m.levelOpenTime, m.menuReturnTime, canvas.enabled) = (1, 2, 1.5f, 0.5f, false);
        m.levelMenu.AddComponent<LevelMenuController>();
        Obj("open", m.ses); Obj("close", m.ses).SetActive(false);
        m.firstScreen.SetActive(false); m.firstScreen.AddComponent<FirstScreenController>().mainCanvas = canvas;
        cam.SetActive(true); r.SetActive(true); UnityHost.Step();
        return (m, anim, canvas);
    }

    [Fact] // first run: language screen, sound on; menus after camera moves; later run: canvas at once
    public void Job9_MainMenu()
    {
        var (m, anim, canvas) = MainMenu();
        Assert.True(m.firstScreen.activeSelf && !canvas.enabled && AudioListener.volume == 1 && anim.GetBool("IsMainMenuOpen") && !m.mainMenu.activeSelf);
        UnityHost.Run(1.05f); Assert.True(m.mainMenu.activeSelf);
        Tap(m.firstScreen.GetComponent<FirstScreenController>().Close); Tap(m.OpenGarajMenu);
        Assert.True(canvas.enabled && !m.firstScreen.activeSelf && anim.GetBool("IsGarajOpen") && !anim.GetBool("IsMainMenuOpen") && !m.mainMenu.activeSelf);
        UnityHost.Run(1.9f); Assert.False(m.garajMenu.activeSelf);
        UnityHost.Run(0.2f); Assert.True(m.garajMenu.activeSelf);
        Tap(m.OpenLevelMenu); UnityHost.Run(1.6f);
        Assert.True(anim.GetBool("IsLevelOpen") && m.levelMenu.activeSelf && !m.garajMenu.activeSelf);
        Tap(m.ReturnMainMenu); UnityHost.Run(0.6f);
        Tap(m.ToogleMute); Tap(() => m.SetQuality(3)); Tap(m.Exit);
        Assert.True(m.mainMenu.activeSelf && AudioListener.volume == 0 && !On(m.ses, "open") && Db.QualityLevel == 3 && UnityHost.QuitRequested);
        UnityHost.Reset(UnityHost.PrefsPath);
        (m, _, canvas) = MainMenu();
        Assert.True(canvas.enabled && !m.firstScreen.activeSelf);
    }

    static PrivacyPolicy Policy(GameObject r) { var p = r.AddComponent<PrivacyPolicy>(); p.PolicyPageObject = Obj("policy", r); return p; }

    [Fact] // tabs, quality, mute; one panel; pause holds like/vote gold, paid once; policy once
    public void Job10_OptionsAndPanels()
    {
        var r = Obj("Menu"); var o = r.AddComponent<OptionsMenuController>(); var p = r.AddComponent<PanelController>();
        (o.graphics, o.languages, o.general, o.driving, o.ses) = (Obj("g", r), Obj("l", r), Obj("ge", r), Obj("d", r), Obj("ses", r));
        (p.options, p.aboutus, p.freegold, p.GoldText) = (Obj("o", r), Obj("a", r), Obj("f", r), Obj<Text>("t", r).gameObject);
        Obj("open", o.ses); var pp = Policy(r);
        r.SetActive(true); UnityHost.Step();
        Tap(o.OpenLanguages); Tap(o.OpenDriving); Tap(() => o.SetQuality(5)); Tap(o.ToogleMute); Tap(p.Options); Tap(p.About);
        Assert.True(!o.graphics.activeSelf && o.languages.activeSelf && o.driving.activeSelf && !o.general.activeSelf);
        Assert.True(Db.QualityLevel == 5 && AudioListener.volume == 0 && !On(o.ses, "open") && p.aboutus.activeSelf && !p.options.activeSelf);
        Tap(p.About); Assert.False(p.aboutus.activeSelf);
        Tap(p.Vote); Tap(p.Vote); Tap(p.LikeFacebook); Tap(p.LikeFacebook); Tap(o.Pause);
        UnityHost.Run(11); Assert.Equal(2000, Db.Gold);
        Tap(o.Resume); UnityHost.Run(10.1f);
        Assert.True(Db.Gold == 4500 && p.GoldText.GetComponent<Text>().text == "4500");
        Tap(pp.Accept); Assert.False(pp.PolicyPageObject.activeSelf);
        var prefs = UnityHost.PrefsPath; Application.Quit(); UnityHost.Reset(prefs);
        r = Obj("Menu"); pp = Policy(r); r.SetActive(true);
        Assert.False(pp.PolicyPageObject.activeSelf);
    }

    static int FirstRun() { Obj<IlkKalite>("boot").gameObject.SetActive(true); UnityHost.Step(); return Db.QualityLevel; }

    static MeshRenderer Lod(GameObject r, bool ground, Material low, Material high)
    { var l = Obj<LODMaterial>("lod", r); (l.zeminMi, l.low, l.high) = (ground, low, high); return l.gameObject.AddComponent<MeshRenderer>(); }

    [Fact] // fill rate 15000 at 1920x1080 gives level 4
    public void Job27_QualityAndView()
    {
        SystemInfo.graphicsPixelFillrate = 15000; Assert.Equal(4, FirstRun());
        var lvl = Obj("Level"); lvl.AddComponent<LevelLoader>(); var cf = lvl.AddComponent<CameraFar>();
        (cf.kamera, cf.plc) = (Obj<Camera>("cam", lvl), lvl.AddComponent<UmbraEvolution.PerLayerCulling>());
        Material low = new Material(), high = new Material();
        MeshRenderer road = Lod(lvl, false, low, high), ground = Lod(lvl, true, low, high), car = Obj<MeshRenderer>("car", lvl);
        car.gameObject.AddComponent<CarColor>().carColors = new[] { Color.red };
        var opt = lvl.AddComponent<OptionsMenuController>(); var k = lvl.AddComponent<iPhoneXKaydirici>();
        (k.iphoneXMi, k.kaydirilacak, k.hedef) = (true, Obj<RectTransform>("b", lvl), new Vector2(0, -44));
        lvl.SetActive(true); UnityHost.Run(0.2f);
        var plc = cf.plc.layerCullInfos;
        Assert.Equal((120f, 20f, 80f, 120f), (cf.kamera.farClipPlane, plc[2].cullDistance, plc[8].cullDistance, plc[0].cullDistance));
        Assert.True(road.material == high && ground.material == low);
        Assert.Equal((Color.red, k.hedef), (car.sharedMaterial.color, k.kaydirilacak.anchoredPosition));
        car.sharedMaterial.color = Color.white; Tap(() => opt.SetQuality(2)); UnityHost.Run(0.2f);
        Assert.Equal(Color.red, car.sharedMaterial.color);
    }

    [Fact] // fill rate -1: shader 5, 64 MB give 0 on any cores; 5 used as 4; later runs keep it
    public void Rules27_DeviceScore()
    {
        (SystemInfo.graphicsShaderLevel, SystemInfo.graphicsMemorySize, Db.QualityLevel) = (5, 64, 2);
        Assert.Equal(0, FirstRun());
        PlayerPrefs.DeleteKey("ilk_kalite"); SystemInfo.graphicsPixelFillrate = 30000;
        Assert.Equal(4, FirstRun());
        SystemInfo.graphicsPixelFillrate = 100; Assert.Equal(4, FirstRun());
    }

    [Fact] // pearls, time left, version, horn, garage camera
    public void Job29_Hud()
    {
        var r = Obj("Hud");
        var sp = Obj<StartPointScript>("start", r); sp.gameObject.AddComponent<MeshRenderer>();
        (sp.SpawnBus, sp.lifesystem, sp.time) = (false, false, 89.5f);
        (sp.loseScreen, sp.bus, sp.camera) = (Obj("lose", r), Obj<RCC_CarControllerV3>("bus", r).gameObject, Obj<RCC_Camera>("cam", r).gameObject);
        r.AddComponent<RCC_MobileButtons>(); r.AddComponent<AnalyticsManager>();
        var ti = Obj<TimeIndicator>("time", r);
        Text pearl = Obj<Text>("pearl", r), ver = Obj<Text>("ver", r), time = ti.text = ti.gameObject.AddComponent<Text>();
        pearl.gameObject.AddComponent<PearlIndicator>(); ver.gameObject.AddComponent<ShowVersion>();
        var horn = Obj<AudioSource>("horn", r); var korna = horn.gameObject.AddComponent<Korna>();
        var cam = Obj<GRCamRotate>("gc", r);
        r.SetActive(true); Application.version = "2.3"; ver.SendMessage("OnValidate"); UnityHost.Step();
        Assert.Equal(("50", "v2.3"), (pearl.text, ver.text));
        Db.Pearl = 5; korna.OnPointerDown(null); UnityHost.Run(1.1f);
        Assert.Equal(("05", "1:28", true), (pearl.text, time.text, horn.isPlaying));
        Assert.Equal(20.1, cam.transform.rotation.eulerAngles.y, 1);
        korna.OnPointerUp(null); UnityHost.Run(19.5f);
        Assert.Equal(("1:09", false), (time.text, horn.isPlaying));
    }
}
