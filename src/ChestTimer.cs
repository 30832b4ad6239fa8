/*
 * Runs a timed gift chest: after each claim the button stays locked for Fark_Saat hours,
 * Fark_Dakika minutes and Fark_Saniye seconds, counted from the claim time stored in Database.
 * OnEnable computes the unlock time and starts Guncelle once a second. Guncelle shows a countdown
 * while time remains, or unlocks the button and fires HediyeninKilidAcildi once. Kullan gives a
 * random gift from Hediyeler, shows its contents, restarts the wait from SafeDateTime.UtcNow and
 * schedules a push notification for the same delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ralleria.Objects;
using Ralleria.Managers;

public class ChestTimer : MonoBehaviour
{
    public Hediye[] Hediyeler;

    [Space]

    public int Fark_Saat = 8;
    public int Fark_Dakika;
    public int Fark_Saniye;

    [Space]

    public string OneSignalTemplateId = "YOUR_ONESIGNAL_TEMPLATE_ID";
    public string ChestNotificationTitle = "Real Car Parking 2";
    public string ChestNotificationMessage = "Timed Chest Available Now";

    /// <summary>
    /// Read from Database on every access, so each OnEnable picks up the latest saved claim time.
    /// </summary>
    private static System.DateTime sonVerilme { get { return Database.Instance.HediyeSandigiSonVerilmeTarihi; } }

    private System.DateTime sonrakiTarih;
    private System.TimeSpan kalanSure;

    public Button ChestButton;
    public Text TimeText;

    [Space]
    public Text MoneyAmount;
    public Text GoldAmount;
    public Image CarImage;

    private bool isWaiting;
    private void OnEnable()
    {
        // Unlock time is last claim plus the configured delay; with the defaults that is 8 hours
        // after the claim.
        sonrakiTarih = sonVerilme.AddSeconds(Fark_Saniye)
            .AddHours(Fark_Saat)
            .AddMinutes(Fark_Dakika);

        // A button left interactable from before raises the unlocked event again on every enable.
        if (ChestButton.interactable)
            HediyeninKilidAcildi.Invoke();

        // First update after 0.1 s, then every second; OnDisable cancels it by the same method
        // name.
        InvokeRepeating("Guncelle", 0.1F, 1F);
    }

  

    private void OnDisable()
    {
        CancelInvoke("Guncelle");
    }

    private void PlanChestNotification()
    {
        // Same delay as the lock, in seconds: with 8 h, 0 min, 0 s that is 8 * 3600 = 28800.
        int delayInSeconds = Fark_Saniye + Fark_Dakika * 60 + Fark_Saat * 3600;
        NotificationManager.Instance.SendToOwn(new Objects.Notification() { TemplateId = OneSignalTemplateId, Title = ChestNotificationTitle, Message = ChestNotificationMessage, DelaySeconds = delayInSeconds });
    }

    //Button from Editor
    public void Kullan()
    {
        if (isWaiting)
        {
            Debug.Log("[CHEST] ChestTimer Already Clicked");
            return;
        }

        isWaiting = true;
        // Saving the claim time lets a later OnEnable rebuild the same unlock time.
        Database.Instance.HediyeSandigiSonVerilmeTarihi = SafeDateTime.UtcNow;

        sonrakiTarih = SafeDateTime.UtcNow.AddSeconds(Fark_Saniye).AddHours(Fark_Saat).AddMinutes(Fark_Dakika);

        Debug.Log("[CHEST] Safe:" + SafeDateTime.UtcNow.ToString());
        Debug.Log("[CHEST] Now :" + System.DateTime.Now.ToString());
        Debug.Log("[CHEST] Uni :" + System.DateTime.Now.ToUniversalTime().ToString());
        Debug.Log("[CHEST] Snr :" + sonrakiTarih.ToString());
        if (Hediyeler.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so any index from 0 to
            // Length - 1 can be picked.
            Hediye h = Hediyeler[Random.Range(0, Hediyeler.Length)];
            h.Give(true);

            MoneyAmount.gameObject.SetActive(h.Money > 0);
            MoneyAmount.text = h.Money.ToString();

            GoldAmount.gameObject.SetActive(h.Gold > 0);
            GoldAmount.text = h.Gold.ToString();

            // The car image is shown only when the gift carries a car id.
            CarImage.gameObject.SetActive(!string.IsNullOrEmpty(h.CarId));
            CarImage.sprite = h.CarImage;
        }
        else
        {
            Debug.LogError("[CHEST] ERROR Verebilecek hiç hediyemiz yok  :`(");
        }

        HediyeKullanildiVeKilitlendi.Invoke();
        isWaiting = false;

        // Updating at once locks the button and starts the countdown without waiting for the next
        // tick.
        Guncelle();
        PlanChestNotification();
        Assets.Ralleria.AnalyticsManager.Instance.Log("TimedChest");
    }

    public void Guncelle()
    {
        // While offline the button stays locked and the countdown text is left as it was.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ChestButton.interactable = false;
            return;
        }

        kalanSure = sonrakiTarih - SafeDateTime.UtcNow;

        if (kalanSure.TotalSeconds > 0)
        {
            ChestButton.interactable = false;
            // Only the Hours, Minutes and Seconds parts are formatted; any whole days are not
            // shown.
            TimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", kalanSure.Hours, kalanSure.Minutes, kalanSure.Seconds);
        }
        else
            if (!ChestButton.interactable)
        {
            HediyeninKilidAcildi.Invoke();
            ChestButton.interactable = true;
            TimeText.text = string.Empty;
        }
    }

    /// <summary>
    /// Raised whenever the chest becomes available.
    /// </summary>
    public UnityEvent HediyeninKilidAcildi;
     
    /// <summary>
    /// Raised after a gift has been given and the wait restarted.
    /// </summary>
    public UnityEvent HediyeKullanildiVeKilitlendi;
}
