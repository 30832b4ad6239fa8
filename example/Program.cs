// The start: the engine is not here, so this program plays its part. It points the game's server
// address at the game server stand-in, loads the boot scene, runs frames on the simulated clock and
// hands each typed line to the game's developer console.
//   dotnet run --project example -- [server address] [player id,name,e-mail]
// A line "key Alpha1" ... "key Alpha7" presses that key for one frame; "quit" or the end of input quits.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string server = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080";
        API.Manager.BaseAddress = server.TrimEnd('/') + "/rcp2/";
        UnityHost.Reset(Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Environment.CurrentDirectory, "player.prefs.json"));
        if (args.Length > 1)
        {
            var player = args[1].Split(',');
            PlayGamesPlatform.HostPlayer = new PlayGamesPlayer(player[0], player.Length > 1 ? player[1] : player[0], player.Length > 2 ? player[2] : null);
        }

        UnityHost.RegisterScene(GameConfigs.MainMenuScene, BootScene.Build);
        UnityHost.LoadScene(GameConfigs.MainMenuScene);

        var lines = new BlockingCollection<string>();
        Task.Run(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });

        // A frame runs before each batch of lines, so the first line finds the components started.
        while (!UnityHost.QuitRequested)
        {
            UnityHost.Step(1 / 60f);
            while (lines.TryTake(out var line)) Type(line);
            if (lines.IsCompleted) UnityHost.Do(Application.Quit);
            Thread.Sleep(16);
        }
    }

    /// <summary>One typed line, as the console's input field or the keyboard would hand it on.</summary>
    public static void Type(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        try
        {
            if (line == "quit") UnityHost.Do(Application.Quit);
            else if (line.StartsWith("key ")) UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), line.Substring(4).Trim()));
            else UnityHost.Do(() => CConsole.Run(line));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
