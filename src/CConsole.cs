using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game developer console. Commands are registered by name; a typed line runs one.
/// </summary>
public static class CConsole
{
    public static Dictionary<string, Action> ActionsNoArg = new Dictionary<string, Action>();
    public static Dictionary<string, Action<string>> ActionsWithArg = new Dictionary<string, Action<string>>();

    public static bool Visible;

    public static void Show()
    {
        Visible = true;
    }

    public static void Log(string text)
    {
        Log(text, Color.white);
    }

    public static void Log(string text, Color color)
    {
        Debug.Log("[CONSOLE] " + text);
    }

    /// <summary>
    /// "name" runs ActionsNoArg[name] and "name arg" runs ActionsWithArg[name](arg); anything else is
    /// reported.
    /// </summary>
    public static void Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        Action action;
        Action<string> actionWithArg;
        if (parts.Length == 1 && ActionsNoArg.TryGetValue(parts[0], out action))
            action();
        else if (parts.Length == 2 && ActionsWithArg.TryGetValue(parts[0], out actionWithArg))
            actionWithArg(parts[1].Trim());
        else
            Log("Unknown command: " + line, Color.red);
    }
}
