/*
 * Links UI buttons to the Database singleton: it grants the one-time social gifts, adds gold
 * scaled by GoldRate, unlocks levels or buses, resets data, and saves when the app pauses. Start
 * caches the database and sets the static instance, so the other methods depend on Start having
 * run. Each claimed gift hides its open button and shows its closed one, and that change is shown
 * three seconds after the gift through a delayed call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Ralleria;
using Ralleria.Managers;

public class DBManager : MonoBehaviour
{
    public static DBManager instance;

    Database db;

    public int fg_facebook;
    public int fg_anotherGame;
    public int fg_insta;

    /// <summary>
    /// Index 0 is Facebook, 1 Instagram and 2 the other game, so both arrays need at least three
    /// entries.
    /// </summary>
    public GameObject[] SosyalButonlarAcik;
    public GameObject[] SosyalButonlarKapali;

    // Start is called before the first frame update
    void Start()
    {
        db = Database.Instance;
        instance = this;
        SosyalKontrol();
    }
    void SosyalKontrol()
    {
        // When a gift is unclaimed, only the open button is turned on; the closed button is not
        // turned off here.
        if (db.fg_facebook == false)
        {
            SosyalButonlarAcik[0].SetActive(true);
        }
        else
        {
            SosyalButonlarKapali[0].SetActive(true);
            SosyalButonlarAcik[0].SetActive(false);
        }
        if (db.fg_insta == false)
        {
            SosyalButonlarAcik[1].SetActive(true);
        }
        else
        {
            SosyalButonlarKapali[1].SetActive(true);
            SosyalButonlarAcik[1].SetActive(false);
        }
        if (db.fg_anotherGame == false)
        {
            SosyalButonlarAcik[2].SetActive(true);
        }
        else
        {
            SosyalButonlarKapali[2].SetActive(true);
            SosyalButonlarAcik[2].SetActive(false);
        }
    }
    /// <summary>
    /// Called by name through Invoke three seconds after the matching gift, only to refresh the
    /// buttons.
    /// </summary>
    void FBVer()
    {
        
        SosyalKontrol();
    }
    void INVer()
    {
        SosyalKontrol();
    }
    void ANVer()
    {
        
        SosyalKontrol();
    }

    public void AddLevel(string name)
    {
        db.addLevel(name);
    }

    /// <summary>
    /// The flag is set and the gold paid at once, so repeated taps pay only once and a close right
    /// after still keeps the gold; the buttons change three seconds later.
    /// </summary>
    public void GiftFacebook()
    {
        if (db.fg_facebook == false)
        {
            db.fg_facebook = true;
            db.Gold += fg_facebook * Database.Instance.GoldRate;
            Invoke("FBVer", 3f);
        }
    }

    public void GifInsta()
    {
        if (db.fg_insta == false)
        {
            db.fg_insta = true;
            db.Gold += fg_insta * Database.Instance.GoldRate;
            Invoke("INVer", 3f);
        }
    }

    public void GiftAnotherGame()
    {
        if (db.fg_anotherGame == false)
        {
            db.fg_anotherGame = true;
            db.Gold += fg_anotherGame * Database.Instance.GoldRate;
            Invoke("ANVer", 3f);
        }
    }

    /// <summary>
    /// For example, an amount of 100 with GoldRate 2 adds 200 gold.
    /// </summary>
    public void GiveGold(int amount)
    {
        db.Gold += amount * Database.Instance.GoldRate;
    }

    public void Reset()
    {
        db.Reset();
    }

    public void OpenAllLevels()
    {
        foreach (var item in GameConfigs.Levels)
        {
            db.addLevel(item);
        }
    }

    public void OpenAllCars()
    {
        foreach (var item in GameConfigs.Busses)
        {
            db.addBus(item);
        }
    }

    /// <summary>
    /// Saves only when the app goes to the background, not when it comes back.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Database.Instance.Save();
        }
    }
}
