using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menülerin Kamera'nın animasyonlu halde açılması
/// </summary>
public class MenuController : MonoBehaviour
{

    private Menu menu;

    /// <summary>
    /// Ana menü
    /// </summary>
    public GameObject mainMenu;

    /// <summary>
    /// Garaj menü
    /// </summary>
    public GameObject garajMenu;

    /// <summary>
    /// Mission Menu
    /// </summary>
    public GameObject levelMenu;

    /// <summary>
    /// Menüler nasıl animasyonya sahip ise buraya girilen değerlerde recompile edebilirsiniz
    /// Asırı animasyon sonucunda Sürekli tasviyye sürekli recompile edip kafa ağrıtmayınız.
    /// </summary>
    public float menuOpenTime;
    public float menuReturnTime;
    public float garajOpenTime;
    public float levelOpenTime;

    /// <summary>
    /// kapamak ve açmak için menüleri array içine atadım
    /// </summary>
    private GameObject[] Menus;

    /// <summary>
    /// Ses butonu
    /// </summary>
    public GameObject ses;

    /// <summary>
    /// Dil Seçme ekranı
    /// </summary>
    public GameObject firstScreen;

    /// <summary>
    /// Animasyona gönderilecek index'i geçici olarak tuttuğum değer
    /// </summary>
    private int _index;

    /// <summary>
    /// Ana menü başlatılırken menü atamalarını yap ve set-defaults'u çağır
    /// </summary>
    void Start()
    {
        // Needs an object named exactly "Main Camera" carrying a Menu component.
        menu = GameObject.Find("Main Camera").GetComponent<Menu>();
        // This order fixes the indices ShowDelay uses: 0 main, 1 garage, 2 level.
        Menus = new GameObject[] { mainMenu, garajMenu, levelMenu };
        this.OpenMainMenu();

        this.SetDefaults();
    }

    /// <summary>
    /// Menüleri kapat
    /// </summary>
    private void CloseAll()
    {
        // array elemanları daki menülerı kapat
        foreach (GameObject m in Menus)
        {
            // Every menu is hidden and every animator flag cleared, so exactly one flag is set
            // afterwards.
            m.SetActive(false);
        }
        // kapanan elemanları menü değişkneinde false yap
        menu.IsLevelMenuOpen = menu.IsGarajOpen = menu.IsMainMenuOpen = false;
    }

    /// <summary>
    /// Belirli saniye sonra index numarasını belirten menüyü aç
    /// </summary>
    /// <param name="index"></param>
    /// <param name="time"></param>
    private void ShowDelay(int index, float time)
    {
        // Only one index is kept. Any pending Show opens whichever index was stored last.
        _index = index;
        // Invoke finds Show by name, so renaming Show breaks the delay.
        Invoke("Show", time);
    }

    /// <summary>
    /// Invoke kullanımı yüzünden metod yazıldı.
    /// </summary>
    private void Show()
    {
        Menus[_index].SetActive(true);
    }

    /// <summary>
    /// index parantezinde belirttiğimiz menüyü (0) yani ana menüyü animasyonlu şekilde 
    /// shaka laka baba şekilde aç
    /// </summary>
    public void OpenMainMenu()
    {
        CloseAll();
        menu.IsMainMenuOpen = true;
        // The menu object appears only after its camera animation time has passed.
        ShowDelay(0, menuOpenTime);
    }

    public void ReturnMainMenu()
    {
        CloseAll();
        menu.IsMainMenuOpen = true;
        ShowDelay(0, menuReturnTime);
    }

    //Experimental button
    public void ReturnMainMenuDirectly()
    {
        CloseAll();
        menu.IsMainMenuOpen = true;
        ShowDelay(0, 0.01F);
    }

    /// <summary>
    /// index parantezinde belirttiğimiz menüyü (1) yani garaj menüyü animasyonlu şekilde 
    /// shaka laka baba şekilde aç
    /// </summary>
    public void OpenGarajMenu()
    {
        CloseAll();
        menu.IsGarajOpen = true;
        ShowDelay(1, garajOpenTime);
    }

    /// <summary>
    /// index parantezinde belirttiğimiz menüyü (2) yani levelmenüyü animasyonlu şekilde 
    /// shaka laka baba şekilde aç
    /// </summary>
    public void OpenLevelMenu()
    {
        CloseAll();
        menu.IsLevelMenuOpen = true;
        ShowDelay(2, levelOpenTime);
        // Lock icons are refreshed immediately, while the menu object is still inactive.
        levelMenu.GetComponent<LevelMenuController>().CheckLevels();
    }

    /// <summary>
    /// Ana Menü ilk açılması ile alakalı pek önemli olmayan şeyler..
    /// </summary>
    public void SetDefaults()
    {
        Database data = Database.Instance;
        if (data.Mute)
        {
            this.ToogleMute();
        }
        // SetQuality only stores the level in Database; the log prints Unity's current quality
        // level.
        this.SetQuality(data.QualityLevel);
        //ilk açılış ise dil ekranı aç
        if (data.first)
        {
            // dil seçimi ekranını aç.
            data.first = false;
            this.firstScreen.SetActive(true);
        }
        else
        {
            this.gameObject.GetComponent<Canvas>().enabled = true;
        }
    }

    public void SetQuality(int index)
    {
        Database data = Database.Instance;
        data.QualityLevel = index;
        Debug.Log(QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// Sesi tamamen kapatır.
    /// </summary>
    public void ToogleMute()
    {
        // State is read from AudioListener.volume, not Database. The "open" child is the sound-on
        // icon; every other child is the off icon.
        if (AudioListener.volume == 0)
        {
            foreach (Transform child_tr in ses.transform)
            {
                if (child_tr.gameObject.name == "open")
                {
                    child_tr.gameObject.SetActive(true);
                }else
                {
                    child_tr.gameObject.SetActive(false);
                }
            }
            AudioListener.volume = 1;
        } else
        {
            foreach (Transform child_tr in ses.transform)
            {
                if (child_tr.gameObject.name == "open")
                {
                    child_tr.gameObject.SetActive(false);
                }
                else
                {
                    child_tr.gameObject.SetActive(true);
                }
            }
            AudioListener.volume = 0;
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
}
