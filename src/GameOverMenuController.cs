using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverMenuController : MonoBehaviour
{
    /// <summary>
    /// Mevcut level script'i
    /// </summary>
    public LevelEngine levelEngine;

    /// <summary>
    /// IDs from GameConfigs are zero-based, but OpenLevel and OpenFreeMap take one-based indices.
    /// ID 2 gives OpenLevel(3), which reopens Levels[2].
    /// </summary>
    public void PlayAgain()
    {
        // yükleme sahnesine  index numarası gönderilecek

        // kaçıncı level oldugunu bul
        // simdiki level in indexini bul ve + 1 yap
        int index = GameConfigs.GetLevelID(PlayerPrefs.GetString("LoadingLevel"));
        // -1 means the name is not in Levels, so it is looked up among the free maps.
        if (index == -1)//this level is free map
        {
            index = GameConfigs.GetFreeMapID(PlayerPrefs.GetString("LoadingLevel"));
            this.levelEngine.OpenFreeMap(index + 1);
        }
        else
        {
            this.levelEngine.OpenLevel(index + 1);
        }
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(GameConfigs.MainMenuScene);
    }

    public void NextLevel()
    {
        // sonraki leveli bul
        int index = GameConfigs.GetLevelID(PlayerPrefs.GetString("LoadingLevel"));
        // This gives the next level's zero-based ID. Current ID 2 → 3 → OpenLevel(4) → Levels[3].
        index = index + 1;
        // 0 means the current name was not a level (-1 + 1). After the last level nothing opens.
        if (index != 0 && index < GameConfigs.Levels.Length)
        {
            this.levelEngine.OpenLevel(index + 1);
        }
    }
}
