using System.IO;
using API;
using Assets.Ralleria;
using Ralleria;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class CoreTests : TestBase
{
    [Fact]
    public void BootSceneStartsManagersTakesConsoleLinesAndQuitsSaving()
    {
        UnityHost.RegisterScene(GameConfigs.MainMenuScene, BootScene.Build);
        UnityHost.LoadScene(GameConfigs.MainMenuScene);
        UnityHost.Run(1);
        Assert.True(GameManager.AppStarted);
        // After only one simulated second, the crash flag is still set.
        Assert.True(AppStartCrashDetection.IsCrashed);
        Assert.Single(AdsManager.Modules);
        Assert.False(string.IsNullOrEmpty(NotificationManager.Instance.OneSignalId));
        Assert.True(GameObject.Find("Canvas/LanguageScreen").activeSelf);

        Program.Type("day 1");
        Assert.Equal(2100, Database.Instance.Gold);
        var menu = GameObject.Find("Canvas");
        Program.Type("intro");
        UnityHost.Run(15.1f);
        Assert.True(menu.activeSelf);
        Program.Type("quit");
        Assert.True(UnityHost.QuitRequested);
        // The gold set by "day 1" reaches the prefs file only through the quit command.
        Assert.Contains("\"Gold\": 2100", File.ReadAllText(UnityHost.PrefsPath));
    }

    static (PlayerManager, DailyReward) Rewards(out int[] raised)
    {
        var root = Obj("Managers");
        var players = root.AddComponent<PlayerManager>();
        var reward = root.AddComponent<DailyReward>();
        // Lambdas cannot capture an out parameter, so the counters go through the local counts.
        // Index 0 counts AvailableGift, and indexes 1 to 10 count Day1 to Day10.
        var counts = raised = new int[11];
        var days = new[] { reward.AvailableGift, reward.Day1, reward.Day2, reward.Day3, reward.Day4, reward.Day5, reward.Day6, reward.Day7, reward.Day8, reward.Day9, reward.Day10 };
        // The for-loop variable is shared by all iterations, so each listener captures its own
        // copy d.
        for (int i = 0; i < days.Length; i++) { int d = i; days[i].AddListener(() => counts[d]++); }
        root.SetActive(true);
        UnityHost.Step();
        return (players, reward);
    }

    [Fact]
    public void ThirdDayInARowRaisesDay3OnceAndSavesToday()
    {
        int today = DailyReward.TodayNumber;
        Database.Instance.OyunaGirilenGunler = new[] { today - 1, today - 2 };
        // Yesterday and the day before, plus today, make a third day in a row.
        var (players, _) = Rewards(out var raised);
        players.UserDataReceived();
        players.UserDataReceiveFailed();
        // The Failed call after Received raises nothing more: AvailableGift and Day3 each fire
        // once.
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0 }, raised);
        // The saved days end up oldest first, with today appended.
        Assert.Equal(new[] { today - 2, today - 1, today }, Database.Instance.OyunaGirilenGunler);
    }

    [Fact]
    public void StreakEndsAtAGapAndStopsAtTenDays()
    {
        int today = DailyReward.TodayNumber;
        // The gap after today minus 5 ends the streak, so only today minus 2, today minus 1 and
        // today count, which gives Day3.
        Database.Instance.OyunaGirilenGunler = new[] { today - 5, today - 2, today - 1 };
        var (players, _) = Rewards(out var raised);
        players.UserDataReceiveFailed();
        Assert.Equal(1, raised[3]);

        UnityHost.Reset();
        var days = new int[12];
        // Twelve straight days from today minus 12 to today minus 1, plus today, make 13, but the
        // count stops at Day10.
        for (int i = 0; i < days.Length; i++) days[i] = today - 12 + i;
        Database.Instance.OyunaGirilenGunler = days;
        (players, _) = Rewards(out raised);
        players.UserDataReceived();
        Assert.Equal(1, raised[10]);

        UnityHost.Reset();
        // The last visit was three days ago, so the streak starts again at Day1.
        Database.Instance.OyunaGirilenGunler = new[] { today - 5, today - 4, today - 3 };
        (players, _) = Rewards(out raised);
        players.UserDataReceived();
        Assert.Equal(1, raised[1]);
    }

    [Fact]
    public void ConsoleDayCommandRaisesWithoutSaving()
    {
        Rewards(out var raised);
        CConsole.Run("day 4");
        Assert.Equal(1, raised[4]);
        // The console command raises Day4 but saves no visit day.
        Assert.Empty(Database.Instance.OyunaGirilenGunler);
    }

    static int Launch(float seconds)
    {
        var go = Obj("CrashGuard");
        var guard = go.AddComponent<AppStartCrashDetection>();
        int crashed = 0;
        UnityHost.Wire(guard.Crashed, () => crashed++);
        go.SetActive(true);
        UnityHost.Run(seconds);
        return crashed;
    }

    [Fact]
    public void LaunchEndingBeforeWaitUntilStartIsACrashNextLaunch()
    {
        string prefs = UnityHost.PrefsPath;
        // An 11-second launch finishes, so the next 2-second launch sees no crash. That 2-second
        // launch ends too early, so the following 1-second launch reports a crash. The 1-second
        // launch also ends early, so the next 11-second launch reports one too. That launch
        // finishes, so the last launch is clean. The wait therefore lasts more than 2 seconds and
        // at most 11.
        Assert.Equal(0, Launch(11));
        UnityHost.Reset(prefs);
        Assert.Equal(0, Launch(2));
        UnityHost.Reset(prefs);
        Assert.Equal(1, Launch(1));
        UnityHost.Reset(prefs);
        Assert.Equal(1, Launch(11));
        UnityHost.Reset(prefs);
        Assert.Equal(0, Launch(11));
    }

    [Fact]
    public void ConsoleRunsEachCommandAndReportsUnknownOnes()
    {
        var root = Obj("Managers");
        root.AddComponent<PlayerManager>();
        root.AddComponent<ServisKontrol>();
        root.AddComponent<DailyReward>();
        root.AddComponent<AnalyticsManager>();
        var panels = root.AddComponent<UIPanels>();
        panels.Cheat = Obj("Cheat", root);
        panels.MenuRootObject = Obj("Menu", root);
        panels.IntroRootObject = Obj("IntroRoot", root);
        panels.Cheat.SetActive(false);
        panels.IntroRootObject.SetActive(false);
        var intro = Obj<Intro>("Intro", panels.IntroRootObject);
        intro.videoPlayer = intro.gameObject.AddComponent<VideoPlayer>();
        intro.videoPlayer.clip = new VideoClip { length = 12 };
        var command = Obj<CConsoleCommand>("Command", root);
        command.cmd = "hello";
        int hello = 0;
        UnityHost.Wire(command.OnCalled, () => hello++);
        Intro.AlreadyWatched = true;
        root.SetActive(true);
        UnityHost.Step();
        var log = new System.Text.StringBuilder();
        Application.logMessageReceived += (text, stack, type) => log.AppendLine(text);

        // A bare "day" with no number counts as unknown, and the full text of "nope x" shows up in
        // the message.
        foreach (var line in new[] { "hello", "cheat", "analytic", "userdata", "ram", "intro", "day", "nope x" })
            CConsole.Run(line);
        root.AddComponent<CConsoleButton>().Click();

        Assert.Equal(1, hello);
        Assert.True(panels.Cheat.activeSelf);
        Assert.False(AnalyticsManager.Instance.Activated);
        Assert.Contains("VotedSurveys", log.ToString());
        Assert.Contains("TotalAllocatedMemory", log.ToString());
        Assert.True(intro.videoPlayer.isPlaying);
        Assert.False(panels.MenuRootObject.activeSelf);
        Assert.Contains("Unknown command: day", log.ToString());
        Assert.Contains("Unknown command: nope x", log.ToString());
        Assert.True(CConsole.Visible);
    }

    [Fact]
    public void IntroPlaysOncePerRunThenTheMenu()
    {
        var intro = Obj<Intro>("Intro");
        intro.videoPlayer = intro.gameObject.AddComponent<VideoPlayer>();
        intro.videoPlayer.clip = new VideoClip { length = 12 };
        int finished = 0;
        UnityHost.Wire(intro.IntroFinished, () => finished++);
        intro.gameObject.SetActive(true);
        // The 12-second clip has not raised IntroFinished at 14.9 seconds, but it has by 15.1
        // seconds.
        UnityHost.Run(14.9f);
        Assert.Equal(0, finished);
        UnityHost.Run(0.2f);
        Assert.Equal(1, finished);
        // By then the Intro has been destroyed, so it compares equal to null.
        Assert.True(intro == null);

        var again = Obj<Intro>("Intro");
        again.videoPlayer = again.gameObject.AddComponent<VideoPlayer>();
        UnityHost.Wire(again.IntroFinished, () => finished++);
        again.gameObject.SetActive(true);
        // A second Intro in the same run finishes on its first frame without playing, even with no
        // clip.
        UnityHost.Step();
        Assert.Equal(2, finished);
        Assert.False(again.videoPlayer.isPlaying);

        var local = Obj("LocalVideo");
        local.AddComponent<VideoPlayer>().clip = new VideoClip { length = 5 };
        var video = local.AddComponent<LokalVideo>();
        video.MenuSesi = new[] { local.AddComponent<AudioSource>(), local.AddComponent<AudioSource>() };
        video.MenuCanvas = Obj("Menu");
        video.IntroCanvas = Obj("Intro", local);
        local.SetActive(true);
        // After the 5-second clip, the menu canvas is shown, the second menu audio plays, and the
        // LocalVideo object deactivates itself.
        UnityHost.Run(5.1f);
        Assert.True(video.MenuCanvas.activeSelf && video.MenuSesi[1].isPlaying);
        Assert.False(local.activeSelf);
    }
}
