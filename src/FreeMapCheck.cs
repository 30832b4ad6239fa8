/*
 * Locks the free map behind a one-time gold purchase. The lock shows unless the stored FreeMap
 * flag is 1. Opening loads level "1" with "fr" when the map is unlocked and otherwise shows
 * CozmenLazim. Buying takes KacGold, sets the flag and opens the map, or shows ParaYok when there
 * is not enough gold.
 */
using Ralleria;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.UI;

public class FreeMapCheck : MonoBehaviour
{
    public GameObject CozmenLazim, ParaYok;

    int freeMapAcikMi;

    public GameObject kilit;
    public int KacGold = 5000;

    private void OnEnable()
    {
        freeMapAcikMi = Database.Instance.FreeMap;
        kilit.SetActive(freeMapAcikMi == 1 ? false : true);
    }

    public void FreeMapAc()
    {
        if (freeMapAcikMi == 1)
        {
            LevelLoader.Instance.OpenLevel("1", "fr");
        }
        else
        {
            CozmenLazim.SetActive(true);
        }
    }

    public void FreeMapAl()
    {
        if (Database.Instance.Gold >= KacGold)
        {
            Database.Instance.Gold -= KacGold;
            kilit.SetActive(false);
            Database.Instance.FreeMap = 1;        
            LevelLoader.Instance.OpenLevel("1", "fr");
        }
        else
        {
            ParaYok.SetActive(true);
        }
    }
}
