using System.Reflection;
using Ralleria;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one process-wide world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine world and fresh game statics, as a new run of the game would.
/// </summary>
public abstract class TestBase
{
    protected TestBase()
    {
        UnityHost.Reset();
        CConsole.ActionsNoArg.Clear();
        CConsole.ActionsWithArg.Clear();
        CConsole.Visible = false;
        AdsManager.Modules.Clear();
        Intro.AlreadyWatched = false;
        VideoOdul.ButunOduller.Clear();
        Ralleria.Managers.GameManager.AppStarted = false;
        StartPointScript.activeScript = null;
        GooglePlayGames.PlayGamesPlatform.Reset();
        UnityEngine.Purchasing.UnityPurchasing.Reset();
        GoogleMobileAds.Api.MobileAds.Reset();
        Firebase.Analytics.FirebaseAnalytics.Reset();
        Firebase.Invites.FirebaseInvites.Reset();
        Facebook.Unity.FB.Reset();
        OneSignal.Reset();
        API.Manager.BaseAddress = "http://127.0.0.1:1/rcp2/";
        typeof(Database).GetField("PearlChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// A scene object as a scene holds it: a root is built inactive, to be activated once wired;
    /// a child stays active under its inactive root.
    /// </summary>
    protected static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>A tap on a button wired to the action, as a scene's button would be.</summary>
    protected static void Tap(UnityAction action)
    {
        var button = Obj<Button>("tap");
        UnityHost.Wire(button.onClick, action);
        button.onClick.Invoke();
    }

    protected static T Obj<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }
}
