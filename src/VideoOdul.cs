/*
 * Tracks whether the video reward for each VideoID was claimed, stored in PlayerPrefs, and keeps
 * every live instance in a static list. Pressing starts a 10-second delay, after which the amounts
 * set through OdulBelirle and AltinlBelirle are added to Database gold and pearl and the claimed
 * indicator is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoOdul : MonoBehaviour
{
    public static List<VideoOdul> ButunOduller = new List<VideoOdul>();
    public bool OdulAlindiMi;
    [HideInInspector]
    public bool basildiMi;
    private int OdulMiktari,AltinMiktari;
    public string VideoID = string.Empty;

    public void OdulBelirle(int miktar)
    {
        OdulMiktari = miktar;
    }
    public void AltinlBelirle(int miktar)
    {
        AltinMiktari = miktar;
    }


    private void Awake()
    {
        ButunOduller.Add(this);
        OdulAlindiMi = (PlayerPrefs.GetInt("video_odul_id" + VideoID, 0) == 1) ? true:false;
    }
    private void OnDestroy()
    {
        ButunOduller.Remove(this);
    }

    private void OnEnable()
    {
        Guncelle();
    }
    public void Guncelle()
    {
        OdulAlindiMi = (PlayerPrefs.GetInt("video_odul_id" + VideoID, 0) == 1) ? true : false;

        // Hides the second child of the second child once claimed and shows it otherwise, so both
        // child indexes must exist.
        if (OdulAlindiMi)
            transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.SetActive(false);
        else
            transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void VideoOdulu()
    {
        basildiMi = true;
        // The amounts must be set before this 10 s delay ends.
        Invoke("OdulVer", 10f);
    }

    public void OdulVer()
    {
        PlayerPrefs.SetInt("video_odul_id"+ VideoID, 1);
        Database.Instance.Gold += OdulMiktari;
        Database.Instance.Pearl += AltinMiktari;
        Guncelle();
    }
}
