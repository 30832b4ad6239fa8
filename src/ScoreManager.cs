/*
 * Keeps named score tables whose values persist in PlayerPrefs under "ScoreTable_" followed by the
 * table name. It opens Google Play leaderboards, either all of them or one table's, and starts
 * sign-in instead when the player isn't authenticated.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using GooglePlayGames;

public class ScoreManager : SingletonBehaviour<ScoreManager>
{
    public UnityEvent ScoreIncreased;
    public UnityEvent ScoreSaved;
    [Header("Bütün Skor Tablolarımız")]
	public List<ScoreTable> ScoreTables = new List<ScoreTable>();

    public void SaveScore(string tableName, float score)
    {
        // An unknown name makes Find return null, and the overload then throws on table.Value.
        SaveScore(ScoreTables.Find(st => st.Name == tableName), score);
    }

    public void SaveScore(ScoreTable table, float score)
    {
        // Overwrites the stored value even when it is lower; no event is raised here.
        table.Value = score;
    }

    public void ShowScoreBoard()
    {
        if(!ServisKontrol.IsAuthenticated)
        {
            // Sign-in starts and nothing is shown; the caller has to request the board again after
            // authentication.
            ServisKontrol.Instance.GirisYap();
            return;
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowScoreBoard(string tableName)
    {
        ShowScoreBoard(ScoreTables.Find(st => st.Name == tableName));
    }

    void ShowScoreBoard(ScoreTable table)
    {
        if (!ServisKontrol.IsAuthenticated)
        {
            ServisKontrol.Instance.GirisYap();
            return;
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI(table.GooglePlayId);
    }
}

[System.Serializable]
public class ScoreTable
{
    public string Name;
    public string GooglePlayId;
    public string GameCenterId;

    public float Value
    {
        get
        {
            // An unset key reads as 0, and tables with the same Name share one key.
            return PlayerPrefs.GetFloat("ScoreTable_" + Name, 0);
        }
        set
        {
            PlayerPrefs.SetFloat("ScoreTable_" + Name, value);
        }
    }
}
