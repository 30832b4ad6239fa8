using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Yükleme popup ve sahne kapatma açma işlemleri
/// </summary>
public class LoadingScript : MonoBehaviour
{
    /// <summary>
    /// Arka plan resmi
    /// </summary>
    public Image BackGround;

    /// <summary>
    /// Yükleme zamanı falan olmuyor kodda belirtilen sürede açılıyor
    /// </summary>
    public float loadingTime;

    /// <summary>
    /// Yükleme bar'ını çizer
    /// </summary>
    public Image loadingBar;

    /// <summary>
    /// Yüzde yazısı
    /// </summary>
    public Text percent;

    /// <summary>
    /// Sahnelerin atandığı array'deki index numarası
    /// </summary>
    public int LevelIndex;

    /// <summary>
    /// Sahneyi açan API
    /// </summary>
    public AsyncOperation sceneLoadingOperation;

    /// <summary>
    /// Sahne yüklendi mi  ?
    /// </summary>
    public bool OnLoad;

    private float wait_limit;
    /// <summary>
    /// Farklı threadler ile datalı animasyonlar kullanıldığı için  enumerator ve time.waitforseconds uygun değildir
    /// kullanmanızı tavsiye etmem
    /// </summary>
    private void Start()
    {
        // The bar starts empty for every load.
        this.loadingBar.fillAmount = 0.0f;
        this.CheckADS();
    }

    private void CheckADS()
    {
    }

    void Update()
    {
        if (OnLoad == true)
        {
            // yükleme bar:
            if (loadingBar.fillAmount <= 1f)
            {
                // Progress is added each frame, not assigned. Unity holds progress at 0.9 while
                // activation is off, so two frames at 0.9 already clamp fillAmount to 1.
                loadingBar.fillAmount = loadingBar.fillAmount + sceneLoadingOperation.progress;
            }

            // tam yükleme olmasına rağmen yükleme işlemi durmduğunda, animasyonlu reklam yüklemesi olacağı için 7 saniye bekleme süresi ekledim
            if (loadingBar.fillAmount == 1.00f)
            {
                wait_limit += Time.deltaTime;
                if(wait_limit > 7.0f)
                {
                    sceneLoadingOperation.allowSceneActivation = true;
                }
            }
            // Scaled by 99, so the text reads at most "99".
            percent.text = ((loadingBar.fillAmount * 99.0f).ToString("f0"));
        }
    }

    /// <summary>
    /// Basılan Level'in indexi geldiğinde?
    /// </summary>
    /// <param name="index"></param>
    public void LevelIndexSelect(int index)
    {
        // LevelIndex is one-based here, as in LevelEngine.
        this.LevelIndex = index;
        this.OpenLevel();
        this.ShowAds();
    }

    /// <summary>
    /// Basılan Free Map'in indexi geldiğinde?
    /// </summary>
    /// <param name="index"></param>
    public void FreeMapIndexSelect(int index)
    {
        this.LevelIndex = index;
        this.OpenFreeMap();
        this.ShowAds();
    }

    /// <summary>
    /// Reklamı kontrol et ve göster
    /// </summary>
    public void ShowAds()
    {
        this.CheckADS();
    }

    /// <summary>
    /// Normal Level'i aç
    /// </summary>
    public void OpenLevel()
    {
        // GameOverMenuController reads this name back to find the current index. Scenes must share
        // Levels' order.
        PlayerPrefs.SetString("LoadingLevel", GameConfigs.Levels[LevelIndex - 1]);
        sceneLoadingOperation = SceneManager.LoadSceneAsync(GameConfigs.Scenes[LevelIndex - 1]);
        // Activation is held until Update's wait ends.
        sceneLoadingOperation.allowSceneActivation = false;
        // Lets Update start driving the bar.
        OnLoad = true;
    }

    /// <summary>
    /// Free Map'i aç
    /// </summary>
    public void OpenFreeMap()
    {
        PlayerPrefs.SetString("LoadingLevel", GameConfigs.FreeMaps[LevelIndex - 1]);
        sceneLoadingOperation = SceneManager.LoadSceneAsync(GameConfigs.FreeMapScenes[LevelIndex - 1]);
        sceneLoadingOperation.allowSceneActivation = false;
        OnLoad = true;
    }
}
