using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens free maps by name, and pauses a lost level with the sounds that were playing.
/// </summary>
public class LevelLoader : SingletonBehaviour<LevelLoader>
{
    /// <summary>
    /// Raised when Database.QualityLevel is stored.
    /// </summary>
    public Action QualityChanged;

    /// <summary>
    /// Sounds that were playing when the level was paused.
    /// </summary>
    public List<AudioSource> Calanlar = new List<AudioSource>();

    /// <summary>
    /// Opens the free map (mode "fr"). The name is kept as LoadingLevel, as LoadingScript does.
    /// </summary>
    public void OpenLevel(string name, string mode)
    {
        PlayerPrefs.SetString("LoadingLevel", name);
        SceneManager.LoadScene(GameConfigs.FreeMapScenes[GameConfigs.GetFreeMapID(name)]);
    }

    protected override void Awake()
    {
        base.Awake();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// A paused level is left by loading a scene: time runs again and the paused sounds are forgotten.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Time.timeScale = 1;
        Calanlar.Clear();
    }

    public void Pause()
    {
        Time.timeScale = 0;
        foreach (var ses in Calanlar)
            ses.Pause();
    }
}
