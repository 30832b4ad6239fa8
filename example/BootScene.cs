// The host's part of the game's boot scene (GameConfigs.MainMenuScene): the objects and components
// the scene would hold, their fields wired as the scene would, built inactive and then activated.
using API;
using Assets.Ralleria;
using Ralleria;
using Ralleria.Managers;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class BootScene
{
    /// <summary>
    /// Builds every UI node below: a named object parented under parent; Label adds a Text with its
    /// string to such a node.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Three roots are created inactive and wired, and they are activated only at the end, so no
    /// component's Awake runs before its fields are set.
    /// </summary>
    public static void Build()
    {
        var managers = new GameObject("Managers");
        managers.SetActive(false);
        managers.AddComponent<GameManager>();
        managers.AddComponent<Core>();
        managers.AddComponent<AppStartCrashDetection>();
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<LanguageSystem>().LanguageDataText = Resources.Load<TextAsset>("Languages");
        managers.AddComponent<PlayerManager>();
        managers.AddComponent<ServisKontrol>();
        managers.AddComponent<SurveySystem>();
        managers.AddComponent<AdsManager>();
        managers.AddComponent<AdmobModule>().TestMode = true;
        managers.AddComponent<NotificationManager>();
        // The daily gift panel pays day N's gift when DailyReward raises Day N.
        var reward = managers.AddComponent<DailyReward>();
        var gifts = managers.AddComponent<HediyeVerici>();
        // Collects the ten day events in order, so index 0 is Day1 and index 9 is Day10.
        var days = new[] { reward.Day1, reward.Day2, reward.Day3, reward.Day4, reward.Day5, reward.Day6, reward.Day7, reward.Day8, reward.Day9, reward.Day10 };
        for (int i = 0; i < days.Length; i++)
        {
            // A fresh copy per pass; the closure would otherwise capture the shared loop variable
            // and every day would see its final value, 10.
            int day = i;
            // The gift at index i pays 100 * (i + 1): Day1 pays 100, Day10 pays 1000.
            gifts.OlasiHediyeler.Add(new Hediye { Money = 100 * (day + 1) });
            UnityHost.Wire(days[i], () => gifts.Ver(day));
        }
        managers.AddComponent<IAPMarketing>();
        managers.AddComponent<AchievementManager>();
        managers.AddComponent<LevelLoader>();

        var camera = new GameObject("Main Camera");
        camera.SetActive(false);
        camera.AddComponent<RectTransform>();
        camera.AddComponent<Animator>();
        camera.AddComponent<Camera>();
        camera.AddComponent<Menu>();

        var canvasObject = new GameObject("Canvas");
        canvasObject.SetActive(false);
        var canvas = canvasObject.AddComponent<Canvas>();
        // Only the Canvas component starts disabled; the object itself is activated last. The
        // language screen's controller is handed this canvas as mainCanvas.
        canvas.enabled = false;
        var menu = canvasObject.AddComponent<MenuController>();
        menu.mainMenu = Child(canvasObject, "MainMenu");
        Label(menu.mainMenu, "Play", "Play");
        Label(menu.mainMenu, "Options", "Options");
        menu.garajMenu = Child(canvasObject, "Garage");
        menu.garajMenu.AddComponent<Marketing>().GoldText = Label(menu.garajMenu, "Gold", string.Empty);
        menu.levelMenu = Child(canvasObject, "LevelMenu");
        var levels = menu.levelMenu.AddComponent<LevelMenuController>();
        levels.missions = Label(menu.levelMenu, "Missions", "Missions").gameObject;
        levels.freemode = Label(menu.levelMenu, "FreeMode", "Free Mode").gameObject;
        levels.missions2 = Child(menu.levelMenu, "Missions2");
        levels.missions3 = Child(menu.levelMenu, "Missions3");
        menu.ses = Child(canvasObject, "Sound");
        Child(menu.ses, "open");
        // The Sound node has an open and a close child, with close hidden, so the open state shows
        // first.
        Child(menu.ses, "close").SetActive(false);
        menu.firstScreen = Child(canvasObject, "LanguageScreen");
        menu.firstScreen.AddComponent<FirstScreenController>().mainCanvas = canvas;
        // The language screen starts hidden under the canvas.
        menu.firstScreen.SetActive(false);
        // The chained assignment sets all four menu times to 1.
        menu.menuOpenTime = menu.menuReturnTime = menu.garajOpenTime = menu.levelOpenTime = 1;

        // UIPanels lives on the inactive Managers object and takes the canvas as the menu root.
        var panels = managers.AddComponent<UIPanels>();
        panels.MenuRootObject = canvasObject;
        // The intro has its own root; when it has played, the menu comes back.
        panels.IntroRootObject = new GameObject("Intro");
        // The intro root is never activated by Build, so the intro stays inactive here.
        panels.IntroRootObject.SetActive(false);
        var intro = panels.IntroRootObject.AddComponent<Intro>();
        intro.videoPlayer = panels.IntroRootObject.AddComponent<VideoPlayer>();
        // The clip is given a length of 12.
        intro.videoPlayer.clip = new VideoClip { length = 12 };
        // When the intro raises IntroFinished, the canvas object is activated.
        UnityHost.Wire(intro.IntroFinished, () => canvasObject.SetActive(true));
        panels.Cheat = Child(canvasObject, "Cheat");
        // The Cheat panel sits under the canvas but starts hidden.
        panels.Cheat.SetActive(false);

        // Managers go first, then the camera and the canvas, so the managers' components start
        // before the menu's.
        managers.SetActive(true);
        camera.SetActive(true);
        canvasObject.SetActive(true);
    }
}
