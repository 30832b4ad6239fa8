/*
 * Shows a countdown to one day after the car-day timestamp stored in PlayerPrefs. It refreshes
 * every second and hides itself once the time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GunlukAracSayac : MonoBehaviour {
    private DateTime sonGiris;
    private TimeSpan farkTarih;

    private Text timeText;

    public string sonGirisDateString = string.Empty;

    private void Awake()
    {
        // The label must be a Text component on the first child.
        timeText = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
    }

    public void Hazir()
    {
        gameObject.SetActive(true);
        sonGirisDateString = PlayerPrefs.GetString("LoadingLevelDaily");
        long sonGirisTick;
        // A tick string, as ArabaKaydet writes, is tried first, then a date string. If both fail,
        // the empty string stops Guncelle from updating the label.
        if (long.TryParse(sonGirisDateString, out sonGirisTick))
            sonGiris = new DateTime(sonGirisTick);
        else if (!DateTime.TryParse(sonGirisDateString, out sonGiris))
            sonGirisDateString = string.Empty;
        sonGiris = sonGiris.AddDays(1);
        farkTarih = sonGiris - DateTime.Now;
        InvokeRepeating("Guncelle", 0, 1);
    }

    private void Guncelle()
    {
        if (sonGirisDateString != string.Empty && timeText != null)
        {
            farkTarih = sonGiris - DateTime.Now;

            // Hours leaves out whole days, and below one second the repeating call stops and the
            // object hides.
            if (farkTarih.TotalSeconds >= 1)
                timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", farkTarih.Hours, farkTarih.Minutes, farkTarih.Seconds);
            else
            {
                CancelInvoke("Guncelle");
                gameObject.SetActive(false);
            }
        }
    }
}
