using UnityEngine;

public class IlkKalite : MonoBehaviour
{
    int currQuality;

    private float minAcceptableFramerate = 30f;

    /// <summary>
    /// Detection runs only on first launch. The ilk_kalite flag makes later starts keep the stored
    /// level.
    /// </summary>
    private void Start()
    {
        int ilkKaliteAyariBitti = PlayerPrefs.GetInt("ilk_kalite", 0);
        if (ilkKaliteAyariBitti == 0)
        {
            BaslangicBelirle();
        }
    }

    private void BaslangicBelirle()
    {
        int shaderLevel = SystemInfo.graphicsShaderLevel;
        int memory = SystemInfo.graphicsMemorySize;
        int cores = SystemInfo.processorCount;
        int score = SystemInfo.graphicsPixelFillrate;
        Debug.Log("Kalite_Shader_Level=" + shaderLevel);
        Debug.Log("Kalite_Video_Memory=" + memory);
        Debug.Log("Kalite_Islemci_Sayisi=" + cores);
        ///////////////// Eger pixel Fillrate -1 geldiyse..         
        if (score < 0)
        {
            // Example: shader level 35, 4 cores and 1024 MB give 3000 × 2 × 2 = 12000.
            if (shaderLevel < 10)
            {
                score = 1000;
            }
            else if (shaderLevel < 20)
            {
                score = 1300;
            }
            else if (shaderLevel < 30)
            {
                score = 2000;
            }
            else
            {
                score = 3000;
            }
            // Islemci daha onemli..
            if (cores >= 6) //6 ve ustu cekirdek isteniyor..
            {
                score *= 3;
            }
            else if (cores >= 3)// 3 ve ustu cekirdek isteniyor..
            {
                score *= 2;
            }
            // Video Bellek Orani..
            if (memory >= 512)//512mb ustu ise..
            {
                score *= 2;
            }
            else if (memory <= 128)//128mb alti ise..
            {
                score /= 2;
            }
        }
        ///////////////// Ekran image kalite skoru ../ Ne kadar net ..        
        Debug.Log("Kalite_Son=" + score);
        var screenWidth = Screen.width;
        var screenHeight = Screen.height;
        // Example: 1920×1080 gives (2073600 + 120000) × 0.00003 ≈ 65.8.
        var screenScore = (screenWidth * screenHeight + 120000) * (minAcceptableFramerate / 1000000f);
        // Ayarlanacak kalite destek degerileri.
        float[] supportLevel = { 5, 30, 80, 130, 200, 320 };
        // Pixel Fillrate, ekran skoru ve Herbir kalite resolution dusurme degeri baz alinarak ilk kalite karari veriliyor.
        var q = 0;
        // q rises while the score beats the next threshold. With 65.8, a score of 12000 passes 130
        // × 65.8 ≈ 8555 but not 200 × 65.8 ≈ 13162, so q = 3. Assumes at most six quality levels,
        // matching supportLevel's six entries.
        while (q < QualitySettings.names.Length - 1 && score > screenScore * supportLevel[q + 1])
        {
            q++;
        }
        // Kalite 5 yerine 4 kullaniliyor.
        if (q == 5)
        {
            q = 4;
        }
        // En son ulastigimiz deger currQuality a atanir ve kullanilir. .. 
        currQuality = q;
        Database.Instance.QualityLevel = q;
        // Set only after the level is stored, so an interrupted detection runs again.
        PlayerPrefs.SetInt("ilk_kalite", 1);
    }
}
