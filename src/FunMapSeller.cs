/*
 * Buys every configured level whose name contains FunMap for price gold, then hides this seller;
 * without enough gold it shows nomoney instead.
 */
using UnityEngine;

public class FunMapSeller : MonoBehaviour {
    public GameObject nomoney;
    public int price;

    public void Buy() {
        // Equal gold is enough: 500 gold at price 500 buys and leaves 0.
        if (Database.Instance.Gold >= price) {
            Database.Instance.Gold -= price;
            foreach (string level in GameConfigs.Levels) {
                if (level.Contains("FunMap")) {
                    Database.Instance.addLevel(level);
                }
            }
            gameObject.SetActive(false);
        } else {
            nomoney.SetActive(true);
        }
    }
}
