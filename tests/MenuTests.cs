/*
 * Covers the main menu, the options and reward panels, the start-up quality choice, and HUD pieces
 * in a level. MainMenu builds a camera with an animator and a canvas whose controller holds the
 * main, garage and level menus, a sound toggle and the first screen. Each open time is distinct,
 * so every delay can be checked just before and just after it ends. Several tests call
 * UnityHost.Reset with the same prefs path to check what a later launch keeps. FirstRun activates
 * the start-up quality component and returns the level it stored in the database.
 */
using Assets.Ralleria;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestBase
{
    static Database GameDatabase => Database.Instance;

    /// <summary>
    /// If the child is missing, Find returns null and the call throws, so the child must be built
    /// first.
    /// </summary>
    static bool IsChildActive(GameObject parent, string childName) => parent.transform.Find(childName).gameObject.activeSelf;

    static (MenuController, Animator, Canvas) MainMenu()
    {
        var mainCamera = Obj("Main Camera");
        mainCamera.AddComponent<RectTransform>();
        var animator = mainCamera.AddComponent<Animator>();
        mainCamera.AddComponent<Menu>();
        var root = Obj("Canvas");
        var canvas = root.AddComponent<Canvas>();
        var menu = root.AddComponent<MenuController>();
        menu.mainMenu = Obj("main", root);
        menu.garajMenu = Obj("garaj", root);
        menu.levelMenu = Obj("level", root);
        menu.ses = Obj("ses", root);
        menu.firstScreen = Obj("dil", root);
        // The delays are menu 1 s, garage 2 s, level 1.5 s and return 0.5 s.
        menu.menuOpenTime = 1;
        menu.garajOpenTime = 2;
        menu.levelOpenTime = 1.5f;
        menu.menuReturnTime = 0.5f;
        // The canvas starts off and is handed to the first screen as mainCanvas; it is expected on
        // once that screen closes, or at once on a later launch.
        canvas.enabled = false;
        menu.levelMenu.AddComponent<LevelMenuController>();
        Obj("open", menu.ses);
        // Open shown and close hidden is the toggle state for sound on.
        Obj("close", menu.ses).SetActive(false);
        menu.firstScreen.SetActive(false);
        menu.firstScreen.AddComponent<FirstScreenController>().mainCanvas = canvas;
        mainCamera.SetActive(true);
        root.SetActive(true);
        UnityHost.Step();
        return (menu, animator, canvas);
    }

    [Fact] // first run: language screen, sound on; menus after camera moves; later run: canvas at once
    public void MainMenuOpensMenusAfterTheirDelays()
    {
        var (menu, animator, canvas) = MainMenu();
        // On a first launch the first screen shows and the canvas stays off.
        Assert.True(menu.firstScreen.activeSelf);
        Assert.False(canvas.enabled);
        Assert.True(AudioListener.volume == 1);
        Assert.True(animator.GetBool("IsMainMenuOpen"));
        Assert.False(menu.mainMenu.activeSelf);
        // Just past the 1-second menuOpenTime.
        UnityHost.Run(1.05f);
        Assert.True(menu.mainMenu.activeSelf);
        Tap(menu.firstScreen.GetComponent<FirstScreenController>().Close);
        Tap(menu.OpenGarajMenu);
        Assert.True(canvas.enabled);
        Assert.False(menu.firstScreen.activeSelf);
        Assert.True(animator.GetBool("IsGarajOpen"));
        Assert.False(animator.GetBool("IsMainMenuOpen"));
        Assert.False(menu.mainMenu.activeSelf);
        // At 1.9 s the 2-second garage delay has not ended; at 2.1 s it has.
        UnityHost.Run(1.9f);
        Assert.False(menu.garajMenu.activeSelf);
        UnityHost.Run(0.2f);
        Assert.True(menu.garajMenu.activeSelf);
        Tap(menu.OpenLevelMenu);
        // 1.6 s passes the 1.5-second level delay, and opening the level menu hides the garage.
        UnityHost.Run(1.6f);
        Assert.True(animator.GetBool("IsLevelOpen"));
        Assert.True(menu.levelMenu.activeSelf);
        Assert.False(menu.garajMenu.activeSelf);
        Tap(menu.ReturnMainMenu);
        // 0.6 s passes the 0.5-second return delay, so the main menu is back for the final
        // asserts.
        UnityHost.Run(0.6f);
        Tap(menu.ToogleMute);
        Tap(() => menu.SetQuality(3));
        Tap(menu.Exit);
        Assert.True(menu.mainMenu.activeSelf);
        // Muting sets the listener volume to 0 and hides the open icon; SetQuality stores the
        // level, and Exit asks the host to quit.
        Assert.True(AudioListener.volume == 0);
        Assert.False(IsChildActive(menu.ses, "open"));
        Assert.Equal(3, GameDatabase.QualityLevel);
        Assert.True(UnityHost.QuitRequested);
        // A restart with the same prefs acts as a later launch: the first screen stays hidden and
        // the canvas is on at once.
        UnityHost.Reset(UnityHost.PrefsPath);
        (menu, _, canvas) = MainMenu();
        Assert.True(canvas.enabled);
        Assert.False(menu.firstScreen.activeSelf);
    }

    static PrivacyPolicy Policy(GameObject root)
    {
        // The page is built under the given root, and whether it stays shown depends on an earlier
        // Accept stored in prefs.
        var policy = root.AddComponent<PrivacyPolicy>();
        policy.PolicyPageObject = Obj("policy", root);
        return policy;
    }

    [Fact] // tabs, quality, mute; one panel; pause holds like/vote gold, paid once; policy once
    public void OptionsTabsAndPanelsOpenOneAtATime()
    {
        var root = Obj("Menu");
        var options = root.AddComponent<OptionsMenuController>();
        var panels = root.AddComponent<PanelController>();
        options.graphics = Obj("g", root);
        options.languages = Obj("l", root);
        options.general = Obj("ge", root);
        options.driving = Obj("d", root);
        options.ses = Obj("ses", root);
        panels.options = Obj("o", root);
        panels.aboutus = Obj("a", root);
        panels.freegold = Obj("f", root);
        panels.GoldText = Obj<Text>("t", root).gameObject;
        Obj("open", options.ses);
        var policy = Policy(root);
        root.SetActive(true);
        UnityHost.Step();
        Tap(options.OpenLanguages);
        Tap(options.OpenDriving);
        Tap(() => options.SetQuality(5));
        Tap(options.ToogleMute);
        // Panels open one at a time: About closes Options, and a second About closes itself.
        Tap(panels.Options);
        Tap(panels.About);
        // Choosing languages and then driving leaves both on and graphics and general off.
        Assert.False(options.graphics.activeSelf);
        Assert.True(options.languages.activeSelf);
        Assert.True(options.driving.activeSelf);
        Assert.False(options.general.activeSelf);
        Assert.Equal(5, GameDatabase.QualityLevel);
        Assert.True(AudioListener.volume == 0);
        Assert.False(IsChildActive(options.ses, "open"));
        Assert.True(panels.aboutus.activeSelf);
        Assert.False(panels.options.activeSelf);
        Tap(panels.About);
        Assert.False(panels.aboutus.activeSelf);
        // Each reward button is tapped twice, yet the combined reward of 2500 is paid only once.
        Tap(panels.Vote);
        Tap(panels.Vote);
        Tap(panels.LikeFacebook);
        Tap(panels.LikeFacebook);
        Tap(options.Pause);
        // While the game is paused the reward does not arrive: after 11 seconds the gold is still
        // 2000.
        UnityHost.Run(11);
        Assert.Equal(2000, GameDatabase.Gold);
        Tap(options.Resume);
        // 10.1 seconds after Resume the 2500 arrives, giving 4500, and the gold text follows.
        UnityHost.Run(10.1f);
        Assert.Equal(4500, GameDatabase.Gold);
        Assert.Equal("4500", panels.GoldText.GetComponent<Text>().text);
        Tap(policy.Accept);
        Assert.False(policy.PolicyPageObject.activeSelf);
        var prefs = UnityHost.PrefsPath;
        // Quitting and restarting with the same prefs keeps the acceptance, so a new policy page
        // starts hidden.
        Application.Quit();
        UnityHost.Reset(prefs);
        root = Obj("Menu");
        policy = Policy(root);
        root.SetActive(true);
        Assert.False(policy.PolicyPageObject.activeSelf);
    }

    static int FirstRun()
    {
        // A fresh start-up component is made on every call, and it picks a level again unless
        // prefs already hold one.
        Obj<IlkKalite>("boot").gameObject.SetActive(true);
        UnityHost.Step();
        return GameDatabase.QualityLevel;
    }

    static MeshRenderer LevelOfDetailRenderer(GameObject root, bool ground, Material low, Material high)
    {
        // zeminMi decides which material the renderer takes: at level 4 a renderer with false gets
        // high and one with true gets low.
        var levelOfDetail = Obj<LODMaterial>("lod", root);
        levelOfDetail.zeminMi = ground;
        levelOfDetail.low = low;
        levelOfDetail.high = high;
        return levelOfDetail.gameObject.AddComponent<MeshRenderer>();
    }

    [Fact] // fill rate 15000 at 1920x1080 gives level 4
    public void QualitySetsViewDistanceAndMaterials()
    {
        SystemInfo.graphicsPixelFillrate = 15000;
        Assert.Equal(4, FirstRun());
        var level = Obj("Level");
        level.AddComponent<LevelLoader>();
        var cameraFar = level.AddComponent<CameraFar>();
        cameraFar.kamera = Obj<Camera>("cam", level);
        // The per-layer cull distances follow the quality level and are checked below for layers
        // 0, 2 and 8.
        cameraFar.plc = level.AddComponent<UmbraEvolution.PerLayerCulling>();
        Material low = new Material();
        Material high = new Material();
        MeshRenderer road = LevelOfDetailRenderer(level, false, low, high);
        MeshRenderer ground = LevelOfDetailRenderer(level, true, low, high);
        MeshRenderer car = Obj<MeshRenderer>("car", level);
        car.gameObject.AddComponent<CarColor>().carColors = new[] { Color.red };
        var options = level.AddComponent<OptionsMenuController>();
        var iPhoneXShifter = level.AddComponent<iPhoneXKaydirici>();
        iPhoneXShifter.iphoneXMi = true;
        iPhoneXShifter.kaydirilacak = Obj<RectTransform>("b", level);
        // With iphoneXMi true, kaydirilacak is moved to hedef, (0, -44).
        iPhoneXShifter.hedef = new Vector2(0, -44);
        level.SetActive(true);
        UnityHost.Run(0.2f);
        var layerCullInfos = cameraFar.plc.layerCullInfos;
        // At level 4 the far plane is 120, layer 2 culls at 20, layer 8 at 80 and layer 0 at 120.
        Assert.Equal((120f, 20f, 80f, 120f), (cameraFar.kamera.farClipPlane, layerCullInfos[2].cullDistance, layerCullInfos[8].cullDistance, layerCullInfos[0].cullDistance));
        Assert.True(road.material == high);
        Assert.True(ground.material == low);
        Assert.Equal((Color.red, iPhoneXShifter.hedef), (car.sharedMaterial.color, iPhoneXShifter.kaydirilacak.anchoredPosition));
        // The colour is overwritten so the next quality change can be seen to reapply
        // carColors[0].
        car.sharedMaterial.color = Color.white;
        Tap(() => options.SetQuality(2));
        UnityHost.Run(0.2f);
        Assert.Equal(Color.red, car.sharedMaterial.color);
        // Changing quality after the car is destroyed must not throw; the test passes on reaching
        // the end.
        UnityEngine.Object.Destroy(car.gameObject);
        UnityHost.Step();
        Tap(() => options.SetQuality(3));
    }

    [Fact] // fill rate -1: shader 5, 64 MB give 0 on any cores; 5 used as 4; later runs keep it
    public void Rules27_DeviceScore()
    {
        SystemInfo.graphicsShaderLevel = 5;
        SystemInfo.graphicsMemorySize = 64;
        // The stored 2 is replaced by the level the device score gives.
        GameDatabase.QualityLevel = 2;
        Assert.Equal(0, FirstRun());
        // Clearing ilk_kalite lets the first-run choice run again.
        PlayerPrefs.SetInt("ilk_kalite", 0);
        SystemInfo.graphicsPixelFillrate = 30000;
        Assert.Equal(4, FirstRun());
        // ilk_kalite is not cleared this time, so the low fill rate leaves the level at 4.
        SystemInfo.graphicsPixelFillrate = 100;
        Assert.Equal(4, FirstRun());
    }

    [Fact] // pearls, time left, version, horn, garage camera
    public void HudShowsPearlsTimeAndVersion()
    {
        var root = Obj("Hud");
        var startPoint = Obj<StartPointScript>("start", root);
        startPoint.gameObject.AddComponent<MeshRenderer>();
        // With no spawn and no lives, the test supplies the bus and camera itself.
        startPoint.SpawnBus = false;
        startPoint.lifesystem = false;
        startPoint.time = 89.5f;
        startPoint.loseScreen = Obj("lose", root);
        startPoint.bus = Obj<RCC_CarControllerV3>("bus", root).gameObject;
        startPoint.camera = Obj<RCC_Camera>("cam", root).gameObject;
        root.AddComponent<RCC_MobileButtons>();
        root.AddComponent<AnalyticsManager>();
        var timeIndicator = Obj<TimeIndicator>("time", root);
        Text pearlText = Obj<Text>("pearl", root);
        Text versionText = Obj<Text>("ver", root);
        Text timeText = timeIndicator.gameObject.AddComponent<Text>();
        timeIndicator.text = timeText;
        pearlText.gameObject.AddComponent<PearlIndicator>();
        versionText.gameObject.AddComponent<ShowVersion>();
        var horn = Obj<AudioSource>("horn", root);
        var hornButton = horn.gameObject.AddComponent<Korna>();
        var garageCamera = Obj<GRCamRotate>("gc", root);
        root.SetActive(true);
        Application.version = "2.3";
        // OnValidate is sent by hand so the text picks up the version set just above.
        versionText.SendMessage("OnValidate");
        UnityHost.Step();
        // The starting pearl count shows as 50.
        Assert.Equal(("50", "v2.3"), (pearlText.text, versionText.text));
        GameDatabase.Pearl = 5;
        // The horn plays while the button is held and stops after release.
        hornButton.OnPointerDown(null);
        UnityHost.Run(1.1f);
        // Pearls are padded to two digits, so 5 shows as 05. Time left is 89.5 - 1.1 = 88.4 s,
        // shown as 1:28 with the seconds truncated.
        Assert.Equal(("05", "1:28", true), (pearlText.text, timeText.text, horn.isPlaying));
        // The garage camera turns on its own; after 1.1 s its y angle is 20.1, to one decimal
        // place.
        Assert.Equal(20.1, garageCamera.transform.rotation.eulerAngles.y, 1);
        hornButton.OnPointerUp(null);
        UnityHost.Run(19.5f);
        // After 19.5 s more, the 68.9 s left shows as 1:09.
        Assert.Equal(("1:09", false), (timeText.text, horn.isPlaying));
    }
}
