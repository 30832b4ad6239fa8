/*
 * Drives whole levels and the menus around them. A start point spawns the registered bus prefab,
 * counts crashes and time, and shows the win or lose screen. Bus stops are reached in order, and
 * the level, game-over and free-map menus spend gold and load scenes through a loading bar. Level
 * builds the scene inactive, activates it and runs 1.1 seconds so the bus exists before it is read
 * from the start point. The bus and the stop areas are kept in fields so Reach and Crash can send
 * trigger and collision messages to them.
 */
using Assets.Ralleria;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : TestBase
{
    /// <summary>
    /// Set by Level from sp.bus after the bus has spawned.
    /// </summary>
    GameObject bus;
    BusStopAreaScript[] areas;

    /// <summary>A level scene as it would hold it, with the bus prefab the level loads.</summary>
    StartPointScript Level(string name, int stops = 2, float time = 60, int life = 3, int gain = 100)
    {
        // The level scene reads its name from this key, and the key also decides which level a win
        // unlocks.
        PlayerPrefs.SetString("LoadingLevel", name);
        var prefab = Obj("golf");
        var paint = prefab.AddComponent<MaterialLoader>();
        paint.Govde = prefab.AddComponent<MeshRenderer>();
        paint.Materials = new[] { new Material() };
        prefab.AddComponent<RCC_CarControllerV3>();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<Collider>();
        Obj<SensorScript>("Sensor", prefab);
        // The prefab is registered under golf, the name the level is expected to spawn as the bus.
        UnityHost.RegisterPrefab("golf", prefab);

        var level = Obj("Level");
        level.AddComponent<AnalyticsManager>();
        level.AddComponent<LevelLoader>();
        level.AddComponent<RCC_MobileButtons>();
        var sp = Obj<StartPointScript>("StartPoint", level);
        sp.gameObject.AddComponent<MeshRenderer>();
        sp.time = time; sp.life = life; sp.gain = gain;
        sp.camera = Obj("Camera", level);
        sp.camera.AddComponent<RCC_Camera>();
        Obj("arrow", sp.camera);
        sp.canvas = Obj("Canvas", level);
        sp.lifetext = Obj<Text>("Lives", sp.canvas);
        sp.loseScreen = Obj("Lose", sp.canvas);
        sp.loseScreen.AddComponent<AudioSource>();
        var reason = Obj<LoseReason>("Reason", sp.loseScreen);
        // Both reason children start hidden; on a loss the lose screen shows the one that matches
        // the cause.
        Obj("collide", reason.gameObject).SetActive(false);
        Obj("timesup", reason.gameObject).SetActive(false);
        sp.winScreen = Obj("Win", sp.canvas);
        sp.winScreenGainText = Obj<Text>("Gain", sp.winScreen).gameObject;
        sp.newLevel = Obj<Text>("NewLevel", sp.winScreen).gameObject;
        sp.loseScreen.SetActive(false);
        sp.winScreen.SetActive(false);
        sp.busStops = new GameObject[stops];
        areas = new BusStopAreaScript[stops];
        for (int i = 0; i < stops; i++)
        {
            sp.busStops[i] = Obj("Stop" + i, level);
            sp.busStops[i].AddComponent<BusStopScript>();
            areas[i] = Obj<BusStopAreaScript>("Area", sp.busStops[i]);
            // Every area starts hidden, and the start point is expected to show only the first, as
            // the first stop assert checks.
            areas[i].gameObject.SetActive(false);
            sp.busStops[i].SetActive(false);
        }
        level.SetActive(true);
        // 1.1 seconds of play lets the bus spawn and the first stop open before sp.bus is read.
        UnityHost.Run(1.1f);
        bus = sp.bus;
        return sp;
    }

    /// <summary>
    /// Passes the bus collider to the stop area's trigger handler, as if the bus drove in.
    /// </summary>
    void Reach(int stop) => areas[stop].SendMessage("OnTriggerEnter", bus.GetComponent<Collider>());
    /// <summary>
    /// A collision with no other object counts as a crash.
    /// </summary>
    void Crash() => bus.SendMessage("OnCollisionEnter", new Collision(null));

    [Fact]
    public void StopsInOrderWinPayGainTimesRateAndUnlockTheNextLevel()
    {
        // With gold rate 2 the gain of 100 pays 200, and the balance moves from its starting 2000
        // to 2200.
        Database.Instance.GoldRate = 2;
        var sp = Level("st1");
        Assert.Equal(sp.transform.position, bus.transform.position);
        Assert.True(areas[0].gameObject.activeInHierarchy);
        // The text shows counted crashes over the life limit, here 0 of 3.
        Assert.Equal("0/3", sp.lifetext.text);

        // Calling Arrived on stop 1 before stop 0 hides that area, and the win still appears after
        // the later Reach(1).
        sp.busStops[1].GetComponent<BusStopScript>().Arrived(areas[1]);
        Assert.False(areas[1].gameObject.activeInHierarchy);
        Reach(0);
        Assert.False(areas[0].gameObject.activeInHierarchy);
        Reach(1);
        Assert.True(sp.winScreen.activeSelf);
        Assert.Equal(2200, Database.Instance.Gold);
        Assert.Equal("200", sp.winScreenGainText.GetComponent<Text>().text);
        Assert.True(Database.Instance.CheckLevel("st2"));
        // A won level mutes the bus sensor.
        Assert.True(bus.GetComponentInChildren<SensorScript>().mute);
    }

    [Fact]
    public void LastLevelOfAnAreaUnlocksTheNextArea()
    {
        // A single stop makes st24 winnable with one Reach, and that win unlocks ti1.
        Level("st24", stops: 1);
        Reach(0);
        Assert.True(Database.Instance.CheckLevel("ti1"));
    }

    [Fact]
    public void CrashesCostOneLifeEachTwoSecondsAndLosingThemAllLoses()
    {
        // With time 0 the clock does not end this level, so only crashes can lose it, as the
        // collide reason confirms.
        var sp = Level("st1", time: 0, life: 2);
        Crash();
        Assert.Equal("0/2", sp.lifetext.text);
        // At most one crash counts per 2 seconds. After 4 seconds the first of the next two
        // crashes counts and the second, straight after it, does not, giving 1/2.
        UnityHost.Run(4);
        Crash();
        Crash();
        Assert.Equal("1/2", sp.lifetext.text);
        // Once the 2-second window has passed, the third counted crash reaches the limit of 2 and
        // the level is lost.
        UnityHost.Run(2.1f);
        Crash();
        Assert.True(sp.loseScreen.activeSelf);
        Assert.True(sp.loseScreen.transform.Find("Reason/collide").gameObject.activeSelf);
        // A loss pauses the game, and ResetGame restores the time scale.
        Assert.Equal(0, Time.timeScale);
        sp.ResetGame();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RunningOutOfTimeLoses()
    {
        // With the 1.1 seconds already run by Level, 1.1 + 8.8 = 9.9 seconds stays under the limit
        // of 10, and 0.2 more passes it.
        var sp = Level("st1", time: 10);
        UnityHost.Run(8.8f);
        Assert.False(sp.loseScreen.activeSelf);
        UnityHost.Run(0.2f);
        Assert.True(sp.loseScreen.activeSelf);
        Assert.False(sp.loseScreen.transform.Find("Reason/collide").gameObject.activeSelf);
        // The main menu scene holds its own LevelLoader, and loading it is expected to undo the
        // pause left by the loss.
        UnityHost.RegisterScene(GameConfigs.MainMenuScene, () => Obj<LevelLoader>("Menu").gameObject.SetActive(true));
        SceneManager.LoadScene(GameConfigs.MainMenuScene);
        UnityHost.Step();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelMenuShowsLocksAndLoadsALevelThroughTheLoadingBar()
    {
        // With st2 unlocked, only the third button keeps its lock image.
        Database.Instance.addLevel("st2");
        UnityHost.RegisterScene("st2", () => Obj("st2 scene").SetActive(true));
        var menu = Obj<LevelMenuController>("LevelMenu");
        menu.missions = Obj("Missions", menu.gameObject);
        menu.missions2 = Obj("Missions2", menu.gameObject);
        menu.missions3 = Obj("Missions3", menu.gameObject);
        menu.freemode = Obj("FreeMode", menu.gameObject);
        menu.levelButtons = new GameObject[3];
        for (int i = 0; i < 3; i++) Obj("Image", menu.levelButtons[i] = Obj("Level" + i, menu.missions));
        menu.levelEngine = Obj<LevelEngine>("Engine", menu.gameObject);
        menu.levelEngine.LoadingPanel = Obj("Loading", menu.gameObject);
        var loading = menu.levelEngine.loadingScript = Obj<LoadingScript>("Script", menu.levelEngine.LoadingPanel);
        loading.loadingBar = Obj<Image>("Bar", loading.gameObject);
        loading.percent = Obj<Text>("Percent", loading.gameObject);
        menu.levelEngine.LoadingPanel.SetActive(false);
        menu.gameObject.SetActive(true);

        menu.ShowMissions2();
        Assert.True(menu.missions2.activeSelf && !menu.missions.activeSelf);
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(menu.levelButtons, b => b.transform.Find("Image").gameObject.activeSelf));

        // Level 3 is still locked, so the loading panel stays hidden.
        menu.levelEngine.OpenLevel(3);
        Assert.False(menu.levelEngine.LoadingPanel.activeSelf);
        menu.levelEngine.OpenLevel(2);
        // After 6 seconds the bar is full, but the percent text stops at 99 and the scene is not
        // yet loaded; it loads within the next 1.5 seconds.
        UnityHost.Run(6);
        Assert.Equal(1, loading.loadingBar.fillAmount);
        Assert.Equal("99", loading.percent.text);
        Assert.Null(GameObject.Find("st2 scene"));
        UnityHost.Run(1.5f);
        Assert.NotNull(GameObject.Find("st2 scene"));
        // Opening a level stores its name under LoadingLevel for the level scene to read.
        Assert.Equal("st2", PlayerPrefs.GetString("LoadingLevel"));
    }

    [Fact]
    public void GameOverMenuPlaysAgainOpensTheNextLevelOrTheMainMenu()
    {
        Database.Instance.addLevel("st2");
        foreach (var scene in new[] { "st1", "st2", GameConfigs.MainMenuScene })
            UnityHost.RegisterScene(scene, () => Obj(scene).SetActive(true));
        var menu = Obj<GameOverMenuController>("GameOver");
        var engine = menu.levelEngine = Obj<LevelEngine>("Engine", menu.gameObject);
        engine.LoadingPanel = Obj("Loading", menu.gameObject);
        engine.loadingScript = Obj<LoadingScript>("Script", engine.LoadingPanel);
        engine.loadingScript.loadingBar = Obj<Image>("Bar", engine.LoadingPanel);
        engine.loadingScript.percent = Obj<Text>("Percent", engine.LoadingPanel);
        menu.gameObject.SetActive(true);
        // NextLevel works from this name, so st1 leads to st2.
        PlayerPrefs.SetString("LoadingLevel", "st1");

        menu.NextLevel();
        UnityHost.Run(8);
        Assert.NotNull(GameObject.Find("st2"));
        menu = Obj<GameOverMenuController>("GameOver");
        // The main menu loads within a single step, with no waiting on the loading bar.
        menu.MainMenu();
        UnityHost.Step();
        Assert.NotNull(GameObject.Find(GameConfigs.MainMenuScene));
    }

    [Fact]
    public void FreeMapIsBoughtWithGoldOnceThenOpens()
    {
        UnityHost.RegisterScene("1", () => Obj("free map").SetActive(true));
        var check = Obj<FreeMapCheck>("FreeMap");
        check.gameObject.AddComponent<LevelLoader>();
        check.CozmenLazim = Obj("Unlock", check.gameObject);
        check.ParaYok = Obj("NoMoney", check.gameObject);
        check.kilit = Obj("Lock", check.gameObject);
        check.CozmenLazim.SetActive(false);
        check.ParaYok.SetActive(false);
        check.gameObject.SetActive(true);
        // The map starts locked.
        Assert.True(check.kilit.activeSelf);

        // With the starting 2000 gold, both prompts appear and the balance stays at 2000.
        check.FreeMapAc();
        check.FreeMapAl();
        Assert.True(check.CozmenLazim.activeSelf && check.ParaYok.activeSelf);
        Assert.Equal(2000, Database.Instance.Gold);

        Database.Instance.Gold = 6000;
        // With 6000 the purchase spends 5000, leaving 1000. It records map 1 as owned and loads
        // scene 1 through LoadingLevel.
        check.FreeMapAl();
        UnityHost.Step();
        Assert.Equal(1000, Database.Instance.Gold);
        Assert.True(Database.Instance.CheckHadFreeMap("1"));
        Assert.NotNull(GameObject.Find("free map"));
        Assert.Equal("1", PlayerPrefs.GetString("LoadingLevel"));
    }

    [Fact]
    public void LevelMenuSellsTheFreeMapOnlyForEnoughGoldAndFunMapsForTheirPrice()
    {
        var menu = Obj<LevelMenuController>("LevelMenu");
        menu.marketing = Obj<Marketing>("Garage", menu.gameObject);
        menu.marketing.GoldText = Obj<Text>("Gold", menu.gameObject);
        menu.FreeMapButtons = new[] { Obj("FreeMap1", menu.gameObject) };
        // The button is given children named open_level, kilit and fiyat, and kilit is later read
        // by name.
        foreach (var part in new[] { "open_level", "kilit" }) Obj(part, menu.FreeMapButtons[0]);
        Obj<Text>("fiyat", menu.FreeMapButtons[0]);
        menu.FreeMapBuyingScreen = Obj("Buy", menu.gameObject);
        menu.FreeMapPriceText = Obj<Text>("Price", menu.gameObject).gameObject;
        var seller = Obj<FunMapSeller>("FunMaps", menu.gameObject);
        seller.nomoney = Obj("NoMoney", menu.gameObject);
        seller.price = 2500;
        menu.gameObject.SetActive(true);

        menu.FreeMapClick(0);
        // The free map costs 5000. With 2000 gold, Buy keeps the buying screen open and the 2500
        // fun map shows nomoney.
        Assert.Equal("5000", menu.FreeMapPriceText.GetComponent<Text>().text);
        menu.Buy();
        Assert.True(menu.FreeMapBuyingScreen.activeSelf);
        seller.Buy();
        Assert.True(seller.nomoney.activeSelf);

        Database.Instance.Gold = 8000;
        // With 8000 gold, the map takes 5000, leaving the 3000 shown in the garage text, and its
        // lock is hidden. The fun map then takes 2500, leaving 500, and its seller hides itself.
        menu.Buy();
        Assert.False(menu.FreeMapBuyingScreen.activeSelf);
        Assert.Equal("3000", menu.marketing.GoldText.text);
        Assert.False(menu.FreeMapButtons[0].transform.Find("kilit").gameObject.activeSelf);
        seller.Buy();
        Assert.Equal(500, Database.Instance.Gold);
        Assert.False(seller.gameObject.activeSelf);
    }
}
