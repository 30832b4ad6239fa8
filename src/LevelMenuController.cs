using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;




/// <summary>
/// Level-select tabs, lock icons, and buying free maps with gold.
/// </summary>
public class LevelMenuController : MonoBehaviour
{
    public Marketing marketing;


    /// <summary>
    /// Mission kısmı
    /// </summary>
    public GameObject missions;

    /// <summary>
    /// Mission 2 kısmı
    /// </summary>
    public GameObject missions2;

    /// <summary>
    /// Mission 3 kısmı
    /// </summary>
    public GameObject missions3;

    /// <summary>
    /// Freemode kısmı
    /// </summary>
    public GameObject freemode;

    /// <summary>
    /// levellerin buton objeleri girin count kadar
    /// </summary>
    public GameObject[] levelButtons;

    /// <summary>
    /// Free Map levellerin buton objeleri girin count kadar
    /// </summary>
    public GameObject[] FreeMapButtons;

    /// <summary>
    /// Mevcut level sceneni script'i
    /// </summary>
    public LevelEngine levelEngine;

    /// <summary>
    /// Free Map İçin satın alma penceresi
    /// </summary>
    public GameObject FreeMapBuyingScreen;

    /// <summary>
    /// Free Map Satın Almak için fiyata girilecek yazı
    /// </summary>
    public GameObject FreeMapPriceText;

    /// <summary>
    /// Satın alınmak istenen Free Map'in indexi
    /// </summary>
    private int last_freemap_click_index;
    /// <summary>
    /// Show Mission *Synced*
    /// </summary>
    public void ShowMissions()
    {
        // Lock icons are refreshed before the tab becomes visible.
        this.CheckLevels();
        this.missions.SetActive(true);
        this.missions2.SetActive(false);
        this.missions3.SetActive(false);
        this.freemode.SetActive(false);
    }

    /// <summary>
    /// Show Free Map *Synced*
    /// </summary>
    public void ShowFreemode()
    {
        this.missions.SetActive(false);
        this.missions2.SetActive(false);
        this.missions3.SetActive(false);
        // No refresh here; free-map buttons keep the state from the last CheckLevels call.
        this.freemode.SetActive(true);
    }

    /// <summary>
    /// Show Mission 2 *Synced*
    /// </summary>
    public void ShowMissions2()
    {
        this.CheckLevels();
        // Tabs 2 and 3 leave freemode as it is.
        this.missions.SetActive(false);
        this.missions2.SetActive(true);
        this.missions3.SetActive(false);
    }

    /// <summary>
    /// Show Mission 3 *Synced*
    /// </summary>
    public void ShowMissions3()
    {
        this.CheckLevels();
        this.missions.SetActive(false);
        this.missions2.SetActive(false);
        this.missions3.SetActive(true);
    }

    /// <summary>
    /// Levelleri kontrol eder sadece normal levelleri lock-unlock sistemini hazırlar
    /// Free Map ayrı bir sistem kullanmaktadır
    /// </summary>
    public void CheckLevels()
    {
        Database data = Database.Instance;
        // Button i shows Levels[i], so levelButtons must not be longer than Levels. The "Image"
        // child is the lock overlay and stays visible while the level is locked.
        for (int i = 0; i < this.levelButtons.Length; i++)
        {
            foreach (Transform child_tr in levelButtons[i].transform)
            {
                if (child_tr.gameObject.name == "Image")
                {
                    child_tr.gameObject.SetActive(!data.CheckLevel(GameConfigs.Levels[i]));
                }
            }
        }
    // CheckFreeMap means the map can be bought; CheckHadFreeMap means it is owned. fiyat shows
    // only when buyable but not owned; kilit hides once owned; open_level shows only when neither
    // holds.
    for (int i = 0; i < this.FreeMapButtons.Length; i++)
    {
        foreach (Transform child_tr in FreeMapButtons[i].transform)
        { 
            if(child_tr.gameObject.name == "open_level")
            {
                child_tr.gameObject.SetActive(!data.CheckFreeMap(GameConfigs.FreeMaps[i]));
                if(data.CheckHadFreeMap(GameConfigs.FreeMaps[i]))
                {
                    child_tr.gameObject.SetActive(false);
                }
            }
            else if(child_tr.gameObject.name == "fiyat")
            {
                child_tr.gameObject.SetActive(false);
                if(data.CheckFreeMap(GameConfigs.FreeMaps[i]) && !data.CheckHadFreeMap(GameConfigs.FreeMaps[i]))
                {
                    child_tr.gameObject.SetActive(true);
                    // FreeMapPrices shares its index with FreeMaps.
                    child_tr.gameObject.GetComponent<Text>().text = GameConfigs.FreeMapPrices[i].ToString();
                }

            } else if(child_tr.gameObject.name == "kilit")
            {
                child_tr.gameObject.SetActive(!data.CheckHadFreeMap(GameConfigs.FreeMaps[i]));
            }
        }
    }
}

    /// <summary>
    /// Free Map için tıklama işlemi
    /// </summary>
    /// <param name="i"></param>
    public void FreeMapClick(int i)
    {
        Database data = Database.Instance;
        // Stored before the checks, so Buy always acts on the most recently clicked map.
        this.last_freemap_click_index = i;
        if (!data.CheckFreeMap(GameConfigs.FreeMaps[i]))
        {
            return;
        }

        if (data.CheckHadFreeMap(GameConfigs.FreeMaps[i]))
        {
            // i is zero-based; OpenFreeMap expects one-based.
            this.levelEngine.OpenFreeMap(i + 1);
            return;
        }
        else
        {
            // satın alma penceresini aç
            this.FreeMapBuyingScreen.SetActive(true);
            this.FreeMapPriceText.GetComponent<Text>().text = GameConfigs.FreeMapPrices[i].ToString();
        }
    }

    /// <summary>
    /// Buy butonn tıklama
    /// </summary>
    public void Buy()
    {
        Database data = Database.Instance;
        // When addFreeMap returns false, nothing is refreshed and the purchase window stays open.
        if (data.addFreeMap(GameConfigs.FreeMaps[this.last_freemap_click_index]))
        {
            this.marketing.UpdateGoldText();
            this.CheckLevels();
            this.CloseFreeMapBuyingScreen();
        }
    }

    /// <summary>
    /// Satın Alma Penceresi Kapatılma tıklaması
    /// </summary>
    public void CloseFreeMapBuyingScreen()
    {
        this.FreeMapBuyingScreen.SetActive(false);
    }
}
