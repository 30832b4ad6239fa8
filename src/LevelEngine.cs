using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelEngine : MonoBehaviour
{
    /// <summary>
    /// unity Canvasta Loading pannel gorevli
    /// </summary>
    public GameObject LoadingPanel;

    /// <summary>
    /// unity Canvasta Loading pannel icindeki script
    /// </summary>
    public LoadingScript loadingScript;

    /// <summary>
    /// normal level açmak için indisi (index) girin
    /// </summary>
    /// <param name="Index"></param>
    public void OpenLevel(int Index)
    {
        // Index is one-based. A locked level does nothing and the loading panel stays hidden.
        if ((Database.Instance.CheckLevel(GameConfigs.Levels[Index - 1])))
        {
            this.LoadingPanel.SetActive(true);
            this.loadingScript.LevelIndexSelect(Index);
        }      
    }

    /// <summary>
    /// Free Map açmak için indisi (index) girin
    /// </summary>
    /// <param name="Index"></param>
    public void OpenFreeMap(int Index)
    {
      // Same one-based rule. Maps not yet available do nothing.
      if (Database.Instance.CheckFreeMap(GameConfigs.FreeMaps[Index - 1]))
        {
            this.LoadingPanel.SetActive(true);
            this.loadingScript.FreeMapIndexSelect(Index);
        }
    }
}
