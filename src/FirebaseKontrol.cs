/*
 * Sends Firebase Analytics events: on start, a login event and an optional event named after the
 * scene. Link clicks, car purchases prefixed with Arac_ and in-app purchasers each get their own
 * event.
 */
using UnityEngine;
using Firebase.Analytics;

public class FirebaseKontrol : MonoBehaviour {
    public bool ilkGirisMi;

    public string sahneAdi = string.Empty;
    void Start () {
        if (ilkGirisMi)
            FirebaseAnalytics.LogEvent (FirebaseAnalytics.EventLogin);
        if(sahneAdi != string.Empty)
            FirebaseAnalytics.LogEvent(sahneAdi);
    }

    public void LinkTiklamalari(string link)
    {
        FirebaseAnalytics.LogEvent (link);
    }

    public void ArabaAlindi(string arac)
    {
        FirebaseAnalytics.LogEvent ("Arac_" + arac);
    }

    public void SatinAlindi()
    {
        // Purchasers are logged as a join-group event with a fixed group ID.
        FirebaseAnalytics.LogEvent (
            FirebaseAnalytics.EventJoinGroup,
            FirebaseAnalytics.ParameterGroupId,
            "IAP_Kullanicilari"
        );
    }
}
