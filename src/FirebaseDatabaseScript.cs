/*
 * Runs a daily login reward, a daily car unlock and a four-option vote against a Firebase Realtime
 * Database tree keyed by the user's ID. OdulKontrol points benRef at the user's node and starts
 * Al, which takes today's date from a web time service and hands over to Devam. Devam reads the
 * user's node, compares day differences to advance or keep the car day and the reward day, and
 * grants through ArabaAc and OdulAc. ArabaKaydet later saves the car day and mirrors the date into
 * PlayerPrefs for the GunlukAracSayac countdowns. Vote reads and writes go through oyRef, with
 * OylamaToplamlari caching the counts.
 */
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FirebaseDatabaseScript : MonoBehaviour {

    /// <summary>
    /// One-based day of the reward streak, read from gunlukOdulIndex and advanced or reset in
    /// Kaydet.
    /// </summary>
    private int index;
    [HideInInspector]
    public string Nick;
    public string ID;
    /// <summary>
    /// Day of the car cycle; a stored 10 is wrapped to 0 before the increment, so it runs 1 to 10.
    /// </summary>
    private int arabaIndex;
    [Space]
    [Header("Format: yıl-ay-gün")]
    public string serverTarih = "2018-06-01";

    /// <summary>
    /// Ticks of serverTarih at midnight, the reference for the day comparisons in Devam and Kaydet.
    /// </summary>
    private long serverTick;
    private long sonTick;
    [HideInInspector]
    public long arabaSonTick;

    [Space]
    public Button[] butonlar;
    /// <summary>
    /// Gold per reward day, indexed by day minus one, for days that are neither the car day nor 3,
    /// 5, 7 or 9.
    /// </summary>
    public int[] odulMiktarlari;
    /// <summary>
    /// Pearls per reward day with the same indexing, used on days 3, 5, 7 and 9.
    /// </summary>
    public int[] altinMiktarlari;
    public int odulArabaSira = 5;

    public string arabaOdul;
    public int toplamOdulSayisi = 5;
    public Marketing market;
    private int oyIndex;

    public GameObject OdulPanel;

    public LevelLoader ll;

    public GunlukAracSayac[] gas;

    public AracOylama[] oylamalar;
    /// <summary>
    /// Cached counts for options 0 to 3; it needs at least four entries because slots are assigned,
    /// not added.
    /// </summary>
    public List<int> OylamaToplamlari = new List<int>();
    private bool oylamaAktif = false;
    public GameObject OylamaHazirDegil;
    public Action Kaydedildi;

    FirebaseDatabase dbInstance;

    DatabaseReference benRef;
    DatabaseReference oyRef;
    /// <summary>
    /// Top-level keys: one for vote counts, one for the per-user nodes.
    /// </summary>
    string votingSystem = "(!Real_Car_Parking_2_-_Voting_System!)",
        userDatas = "(!Real_Car_Parking_2_-_User_Datas!)";

    DependencyStatus dependencyStatus = DependencyStatus.UnavailableMissing;

    void Start()
    {
        // The continuation only records and logs the dependency status; OdulKontrol does not wait
        // for it.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
            } else {
                Debug.LogError("Firebase konfigurasyonunda hata: " + dependencyStatus);
            }
        });
    }

    void FirebaseKur()
    {
    }

    public void OdulKontrol()
    {
        try
        {
            // User data sits under the user-data root keyed by ID, so ID must be set before this
            // call.
            benRef = dbInstance.RootReference.Child(userDatas).Child(ID);

            // Stopping by name first keeps a single Al running; StopCoroutine with a string
            // affects only coroutines started by name, as here.
            StopCoroutine("Al");
            StartCoroutine("Al");
        }
        catch (Exception)
        {
        }
    }

    void Devam()
    {
        // DateTime.Parse of a bare date gives midnight, so day differences below count calendar
        // days.
        serverTick = DateTime.Parse(serverTarih).Ticks;

        Debug.Log("Server Tarihi=" + serverTarih + " Tick=" + serverTick);

        if (serverTarih != string.Empty)
        {
            Debug.Log("Araba ve Ödül Sistemi Verileri Alınacak");
            benRef.GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    // Handle the error...
                    Debug.LogError(task.Exception);
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("Araba ve Ödül Kontrolü Bağlantısı Başarılı");
                    DataSnapshot snapshot = task.Result;

                    //ARABAYI AL

                    if (snapshot.HasChild("arabaIndex"))
                    {
                        arabaSonTick = long.Parse(snapshot.Child("arabaSonTick").Value.ToString());
                        arabaIndex = int.Parse(snapshot.Child("arabaIndex").Value.ToString());

                        Debug.Log(Nick + " 'in son araba denediği gün=" + arabaIndex + ", tick: " + arabaSonTick);

                        DateTime dtSunucu = new DateTime(serverTick);
                        DateTime dtKullanici = new DateTime(arabaSonTick);

                        TimeSpan t = dtSunucu - dtKullanici;

                        // Wrapping before the increment restarts the cycle: a stored 10 followed
                        // by a new day becomes 0, then 1.
                        if (arabaIndex == 10)
                            arabaIndex = 0;

                        // Any gap of one day or more unlocks the next car day. The reward streak
                        // instead resets after a gap longer than one day.
                        if (t.Days >= 1)
                        {
                            ll.ayniGun = false;
                            arabaIndex++;
                            Debug.Log("Sonraki gun girildigi icin, " + Nick + ", " + arabaIndex + ". gunun araba hakkini aldi");
                            arabaSonTick = dtSunucu.Ticks;
                            ArabaAc(arabaIndex);
                        }
                        else if (t.Days == 0)
                        {
                            // Flags LevelLoader that no new car day was granted today.
                            ll.ayniGun = true;
                            Debug.Log("Ayni gun girildigi icin (" + arabaIndex + ") araba hakki verilmiyor");
                        }

                        // Countdowns start only for users who already have a car record.
                        foreach (GunlukAracSayac gasTemp in gas)
                        {
                            gasTemp.Hazir();
                        }
                    }
                    else
                    {
                        DateTime dt = new DateTime(serverTick);
                        arabaSonTick = dt.Ticks;
                        Debug.Log(Nick + " ilk kez araba odulu alacak");

                        // A first-time user has day 1 written at once, with the server date as its
                        // tick.
                        benRef.Child("arabaIndex").SetValueAsync(1);
                        benRef.Child("arabaSonTick").SetValueAsync(System.DateTime.Parse(serverTarih).Ticks.ToString());
                        arabaIndex++;
                        ArabaAc(1);
                    }

                    //ODULUNU AL

                    if (snapshot.HasChild("gunlukOdulIndex"))
                    {
                        // These values feed Kaydet, which decides whether today advances, resets
                        // or repeats the streak.
                        sonTick = long.Parse(snapshot.Child("gunlukOdulSonTick").Value.ToString());
                        index = int.Parse(snapshot.Child("gunlukOdulIndex").Value.ToString());
                        Debug.Log(Nick + " 'in son odul aldigi gun=" + index + ", tick: " + sonTick);
                        Kaydet();
                    }
                    else
                    {
                        Debug.Log(Nick + " ilk kez odul alacak");
                        benRef.Child("gunlukOdulIndex").SetValueAsync(1);
                        benRef.Child("gunlukOdulSonTick").SetValueAsync(System.DateTime.Parse(serverTarih).Ticks.ToString());
                        OdulAc(1);
                    }
                }
            });
        }
    }

    private IEnumerator Al()
    {
        // On a request error the coroutine stops, and neither the car check nor the reward check
        // runs.
        WWW www = new WWW("http://worldclockapi.com/api/json/est/now");
        yield return www;

        if (www.error != null)
            yield break;

        string data = www.text;

        // Adding 18 skips the 15-character key and the three characters before the value.
        // Subtracting 3 backs up over the three characters between the value's end and the
        // utcOffset key.
        int baslangic = data.IndexOf("currentDateTime") + 18;

        int son = data.IndexOf("utcOffset") - 3;

        serverTarih = data.Substring(baslangic, son - baslangic);

        // Only the part before 'T' is kept, so serverTarih matches the year-month-day format.
        string[] parcala = serverTarih.Split('T');

        serverTarih = parcala[0];

        Devam();
    }

    /// <summary>
    /// kac is the one-based reward day; days beyond toplamOdulSayisi grant nothing but still save
    /// and refresh the currency display.
    /// </summary>
    private void OdulAc(int kac)
    {
        if (kac <= toplamOdulSayisi)
        {
            Debug.Log(kac + ". odul verildi");
            foreach (Button b in butonlar)
            {
                b.interactable = false;
            }

            butonlar[kac - 1].interactable = true;
            OdulPanel.SetActive(true);

            // The car day is checked before the pearl days. With the defaults, day 5 gives the
            // car, day 3 gives pearls and days 1, 2 and 4 give gold.
            if (kac == odulArabaSira)
            {
                // The car is added only if it is not already owned, so an owned car yields nothing
                // on that day.
                if (!Database.Instance.CheckBus(arabaOdul))
                {
                    Database.Instance.addBus(arabaOdul);
                }
            }
            else if (kac == 3 || kac == 5 || kac == 7 || kac == 9)
            {
                Database.Instance.Pearl += altinMiktarlari[kac - 1];
            }
            else Database.Instance.Gold += odulMiktarlari[kac - 1];
        }
        else Debug.Log(toplamOdulSayisi + " gunluk odul sistemi bittigi icin odul verilmeyecek");
        
        ServisKontrol.Instance.OyunuKaydet();
        market.UpdateGoldandPearlUI();
    }

    void ArabaAc(int kac)
    {
        Debug.Log(Nick + " icin " + kac + " . gunun araba hakki verildi");

        // With the key removed, GunlukAracSayac finds no timestamp and shows no countdown until
        // ArabaKaydet stores one again.
        PlayerPrefs.DeleteKey("LoadingLevelDaily");

        ll.GunGeldi(kac);
    }

    void OylamalariAl()
    {
        Debug.Log("Oylama Sistemi Verileri Alınacak");
        oyRef.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                // Handle the error...
                Debug.LogError(task.Exception.Message);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                int toplam = 0;
                // A missing option passes 0 and leaves its cached total unchanged.
                for (int i = 0; i < 4; i++)
                {
                    int oyMiktari = 0;
                    if (snapshot.HasChild(i.ToString()))
                    {
                        oyMiktari = int.Parse(snapshot.Child(i.ToString()).Value.ToString());
                        toplam += oyMiktari;
                        OylamaToplamlari[i] = oyMiktari;
                        Debug.Log("Arac oylama sistemindeki " + i + ". indexin toplam oy sayısı=" + oyMiktari);
                    }

                    oylamalar[i].ToplamOyIndexIcin(oyMiktari);
                }
                // The grand total is sent only after all four counts are summed.
                for (int i = 0; i < 4; i++)
                    oylamalar[i].ToplamOy(toplam);
            }
        });
    }

    public void OylamaKontrol()
    {
        Debug.Log("Oylama Sistemi Kullanıcı Verileri Alınacak");

        benRef.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // Having oyIndex means the user has already voted; the stored option is marked and
                // every option is told the vote is done.
                if (snapshot.HasChild("oyIndex"))
                {
                    oylamaAktif = false;
                    oyIndex = int.Parse(snapshot.Child("oyIndex").Value.ToString());
                    Debug.Log(Nick + " 'in verdiği oy indexi=" + oyIndex);
                    oylamalar[oyIndex].OylamaBunda();
                    foreach (AracOylama ao in oylamalar)
                        ao.OylamaDurumu(true, oyIndex);
                }
                else
                {
                    Debug.Log(Nick + " Oylama Yapabilir");
                    oylamaAktif = true;
                    foreach (AracOylama ao in oylamalar)
                        ao.OylamaDurumu(false, -1);
                }
            }
        });
    }

    public void Kaydet()
    {
        // Example: a gap of one day gives Days 1, so index 3 becomes 4. Three days gives Days 3
        // and resets to 1. The same day gives 0 and writes nothing, and a negative gap matches no
        // branch.
        DateTime dtSunucu = new DateTime(serverTick);
        DateTime dtKullanici = new DateTime(sonTick);

        TimeSpan total = dtSunucu - dtKullanici;

        if (total.Days == 1)
        {
            index++; //sonraki gun odulu, odul index artirimi yapildi
            Debug.Log("Sonraki gun girildigi icin, " + Nick + ", " + index + ". gunun odulunu aldi");
            sonTick = dtSunucu.Ticks;
            OdulAc(index);

            // The new day and tick are written right after granting, so a reload on the same day
            // sees Days 0.
            benRef.Child("gunlukOdulIndex").SetValueAsync(index);
            benRef.Child("gunlukOdulSonTick").SetValueAsync(sonTick);
        }
        else if (total.Days > 1)
        {
            Debug.Log("Aradan en az 1 gun gectigi icin ilk odule donuldu");
            index = 1;
            sonTick = dtSunucu.Ticks;
            OdulAc(index);

            benRef.Child("gunlukOdulIndex").SetValueAsync(index);
            benRef.Child("gunlukOdulSonTick").SetValueAsync(sonTick);
        }
        else if (total.Days == 0)
        {
            Debug.Log("Ayni gun girildigi icin (" + index + ") odul verilmiyor");
        }
    }

    public void ArabaKaydet()
    {
        // Same wrap as in Devam, applied before saving, so day 10 is stored as 0.
        if (arabaIndex == 10)
            arabaIndex = 0;

        benRef.Child("arabaIndex").SetValueAsync(arabaIndex);
        benRef.Child("arabaSonTick").SetValueAsync(arabaSonTick);

        try
        {
            Debug.Log(Nick + ", " + arabaIndex + " gün için araba hakkını kullandı ve kaydedildi, ticki=" + arabaSonTick);

            // Stored as a tick string, the form GunlukAracSayac.Hazir tries first, so its
            // countdown runs to the next server midnight.
            PlayerPrefs.SetString("LoadingLevelDaily", serverTick.ToString());

            // Any exception here, including one from an unsubscribed Kaydedildi, is swallowed; the
            // database writes above have already been issued.
            Kaydedildi();
        }
        catch (Exception)
        {
        }
    }

    public void OylamaKayit(int index)
    {
        // oylamaAktif is set only by OylamaKontrol, so that check must finish before a vote is
        // accepted.
        if (oylamaAktif)
        {
            oyRef.GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    // Handle the error...
                    Debug.LogError(task.Exception);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    int toplam = 0, oyMiktari = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        if (snapshot.HasChild(i.ToString()))
                        {
                            oyMiktari = int.Parse(snapshot.Child(i.ToString()).Value.ToString());
                            toplam += oyMiktari;
                            OylamaToplamlari[i] = oyMiktari;
                        }

                        oylamalar[i].ToplamOyIndexIcin(oyMiktari);
                    }

                    benRef.Child("oyIndex").SetValueAsync(index);
                    oyMiktari = snapshot.HasChild(index.ToString()) ? OylamaToplamlari[index] : 0;
                    // The new count is the snapshot's value plus one.
                    oyRef.Child(index.ToString()).SetValueAsync(oyMiktari + 1);

                    for (int i = 0; i < 4; i++)
                        oylamalar[i].ToplamOy(toplam);
                }
            });

            // The local total and UI update at once, before the read returns; the callback later
            // overwrites the cached totals with server values.
            OylamaToplamlari[index] = OylamaToplamlari[index] + 1;
            oylamalar[index].OylamaBunda();
            foreach (AracOylama ao in oylamalar)
                ao.OylamaDurumu(true, index);
        }
        else
        {
            // When voting is not enabled, a notice is shown and the user's vote state is fetched
            // again.
            OylamaHazirDegil.SetActive(true);
            OylamaKontrol();
        }
    }
}
