using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens levels and free maps by name, and pauses a lost level with the sounds that were playing.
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
    /// Mode "fr" opens a free map, any other a level. The name is kept as LoadingLevel, as
    /// LoadingScript does.
    /// </summary>
    public void OpenLevel(string name, string mode)
    {
        PlayerPrefs.SetString("LoadingLevel", name);
        if (mode == "fr")
            SceneManager.LoadScene(GameConfigs.FreeMapScenes[GameConfigs.GetFreeMapID(name)]);
        else
            SceneManager.LoadScene(GameConfigs.Scenes[GameConfigs.GetLevelID(name)]);
    }

    public void Pause()
    {
        Time.timeScale = 0;
        foreach (var ses in Calanlar)
            ses.Pause();
    }
}
