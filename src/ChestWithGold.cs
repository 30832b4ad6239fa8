/*
 * A gift chest paid with Pearl: the first use is free and gives Hediyeler[0], and later uses give
 * a random entry from index 1 onward and subtract GoldPrice. Guncelle sets the free label, price
 * label and button state from Database's use count and Pearl balance. It runs in Awake, after each
 * use and on every Database.PearlChanged. For paid uses it raises HediyeninKilidAcildi or
 * HediyeKilitlendi only when the button's interactable state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ralleria.Objects;

public class ChestWithGold : MonoBehaviour
{
    public Hediye[] Hediyeler;

    [SerializeField][ReadOnly][Space] public int GoldPrice;

    public GameObject FreeTextObject;

    public Button ChestButton;
    public Text PriceText;

    [Space]
    public Text MoneyAmount;
    public Text GoldAmount;
    public Image CarImage;

    private void Awake()
    {
        PriceText.text = GoldPrice.ToString();
        // Announces the initial button state; the following Guncelle may raise an event again.
        if (ChestButton.interactable)
            HediyeninKilidAcildi.Invoke();
        else
            HediyeKilitlendi.Invoke();

        Database.PearlChanged += Guncelle;
        Guncelle();
    }

    private void OnDestroy()
    {
        // Unsubscribing from the static event stops it from calling into this destroyed component.
        Database.PearlChanged -= Guncelle;
    }

    //Button from Editor
    public void Kullan()
    {


        if (Hediyeler.Length > 0)
        {
            // A use count of zero marks the free first opening.
            if (Database.Instance.GoldSandikKullanimAdedi == 0)//Give Free Gift
            {
                Hediye h = Hediyeler[0];
                h.Give(true);

                MoneyAmount.gameObject.SetActive(h.Money > 0);
                MoneyAmount.text = h.Money.ToString();

                GoldAmount.gameObject.SetActive(h.Gold > 0);
                GoldAmount.text = h.Gold.ToString();

                CarImage.gameObject.SetActive(!string.IsNullOrEmpty(h.CarId));
                CarImage.sprite = h.CarImage;
            }
            else//Gift Chest
            {
                // Picks from index 1 to Length - 1, keeping entry 0 for the free opening only.
                Hediye h = Hediyeler[Random.Range(1, Hediyeler.Length)];
                h.Give(true);

                MoneyAmount.gameObject.SetActive(h.Money > 0);
                MoneyAmount.text = h.Money.ToString();

                GoldAmount.gameObject.SetActive(h.Gold > 0);
                GoldAmount.text = h.Gold.ToString();

                CarImage.gameObject.SetActive(!string.IsNullOrEmpty(h.CarId));
                CarImage.sprite = h.CarImage;


                Database.Instance.Pearl -= GoldPrice;
            }

            // Counted on both paths, so after the first opening the paid branch always applies.
            Database.Instance.GoldSandikKullanimAdedi++;
            HediyeKullanildi.Invoke();
            Guncelle();
        }
        else
        {
            Debug.LogError("Verebilecek hiç hediyemiz yok  :`(");
        }
    }

    public void Guncelle()
    {
        // While no chest has been opened the button is always interactable and the unlocked event
        // fires on every call.
        if (Database.Instance.GoldSandikKullanimAdedi == 0)
        {
            FreeTextObject.SetActive(true);
            PriceText.gameObject.SetActive(false);
            ChestButton.interactable = true;

            HediyeninKilidAcildi.Invoke();
        }
        else
        {
            FreeTextObject.SetActive(false);
            PriceText.gameObject.SetActive(true);

            // The old state is kept so events fire only on change: with Pearl 40 and GoldPrice 50
            // the button locks, and HediyeKilitlendi fires only if it was interactable before.
            var prevInteractability = ChestButton.interactable;
            ChestButton.interactable = Database.Instance.Pearl >= GoldPrice;

            if (!prevInteractability && ChestButton.interactable)
                HediyeninKilidAcildi.Invoke();
            else if (prevInteractability && !ChestButton.interactable)
                HediyeKilitlendi.Invoke();
        }
    }

    public UnityEvent HediyeninKilidAcildi;
    public UnityEvent HediyeKilitlendi;

    public UnityEvent HediyeKullanildi;
}
