/*
 * Drives the menu panels and the gold display: three panels act as mutually exclusive toggles, the
 * gold label refreshes directly or by polling, and opened links grant one-time gold after a delay.
 * Start builds the panel list, so toggles only work after it runs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class PanelController : MonoBehaviour {
    public GameObject options, aboutus, freegold;
    public GameObject GoldText;
    public InternetChecker ic;
    /// <summary>
    /// Toggle order: index 0 options, 1 aboutus, 2 freegold.
    /// </summary>
    GameObject[] list;
    /// <summary>
    /// Set by ShowVideoAds; while true, Update checks the gold label every frame.
    /// </summary>
    bool waitforUpdateGoldText;

    void Start() {
        list = new GameObject[] { options, aboutus, freegold };
    }

    void Update () {
        if (waitforUpdateGoldText) {
            UpdateGoldText();
        }
	}

    public void CloseAll() {
        foreach (GameObject g in list) {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Clicking the open panel closes everything; otherwise all close and only the chosen one
    /// opens, so at most one is visible.
    /// </summary>
    void Toogle(int index) {
        if (list[index].activeSelf) {
            CloseAll();
        } else {
            CloseAll();
            list[index].SetActive(true);
        }
    }

    public void Options() {
        Toogle(0);
    }

    public void About() {
        Toogle(1);
    }

    public void FreeGold() {
        Toogle(2);
    }

    public void UpdateGoldText() {
        Text text = GoldText.GetComponent<Text>();
        // The polling flag clears only when the text actually changes, so a pending refresh keeps
        // waiting until gold moves.
        if (text.text != Database.Instance.Gold.ToString()) {
            waitforUpdateGoldText = false;
            text.text = Database.Instance.Gold.ToString();
        }        
    }

    public void ShowVideoAds() {
        waitforUpdateGoldText = true;
    }

    public void LikeFacebook() {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
        // The reward fires 10 seconds after the page opens; fg_facebook keeps it to one payout.
        Invoke("GiveFacebookGold", 10);
    }

    public void Vote() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.bussimulator2017");
        Invoke("GiveVote", 10);
    }

    public void GiveVote()
    {
        // fg_vote stops the 1500 bonus from being paid twice.
        if(!Database.Instance.fg_vote) {
            Database.Instance.Gold += 1500;
            Database.Instance.fg_vote = true;
            UpdateGoldText();
        }
    }

    public void GiveFacebookGold() {
        if (!Database.Instance.fg_facebook) {
            Database.Instance.Gold += 1000;
            Database.Instance.fg_facebook = true;
            UpdateGoldText();
        }
    }
}
