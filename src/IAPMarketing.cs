/*
 * Registers every IAPItemList item with Unity IAP as a consumable in Awake, then waits for the
 * store to call back. Until OnInitialized stores the controller, every product lookup returns null
 * and Ready stays false. Buy turns an item name into its product id through the item list and
 * starts the purchase. ProcessPurchase maps the bought product id back to its item, hands the
 * item's name and sub-item names to each IAPProcesser in the scene, and closes the purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: offers the products of IAPItemList (name -> GetId()) through Unity IAP. A bought item
/// and each of its SubItemNames go to every IAPProcesser.
/// </summary>
public class IAPMarketing : MonoBehaviour, IStoreListener
{
    public static IAPMarketing instance;

    /// <summary>
    /// True once the store has answered with its products.
    /// </summary>
    public static bool Ready
    {
        // Being the instance is not enough; controller is only set once the store has answered in
        // OnInitialized.
        get { return instance != null && instance.controller != null; }
    }

    IStoreController controller;

    void Awake()
    {
        // Whichever IAPMarketing runs Awake last becomes the shared instance.
        instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPItem item in IAPItemList.Instance.Items)
        {
            builder.AddProduct(item.GetId(), ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Gives null for a name missing from IAPItemList or before initialization, so isOwned and
    /// isPurchasable then report false and Buy logs and returns.
    /// </summary>
    Product GetProduct(string name)
    {
        IAPItem item = IAPItemList.Instance.Get(name);
        if (item == null || controller == null)
            return null;
        return controller.products.WithID(item.GetId());
    }

    public bool isOwned(string name)
    {
        Product product = GetProduct(name);
        return product != null && product.hasReceipt;
    }

    public bool isPurchasable(string name)
    {
        Product product = GetProduct(name);
        return product != null && product.availableToPurchase;
    }

    /// <summary>
    /// Satın al butonu
    /// </summary>
    public void Buy(string name)
    {
        Product product = GetProduct(name);
        if (product == null)
        {
            Debug.LogError("IAP satin alinamaz : " + name);
            return;
        }
        controller.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        Debug.Log("IAP hazir");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAP baslatilamadi : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The product id is matched against GetId of each item, the same id that Awake registered,
        // to recover the item's name.
        IAPItem item = IAPItemList.Instance.Items.Find(i => i.GetId() == e.purchasedProduct.definition.id);
        Debug.Log("IAP satin alindi : " + item.Name);
        // FindObjectsOfType finds only active components; each one gets the item name first, then
        // the sub-items in list order.
        foreach (IAPProcesser processer in FindObjectsOfType<IAPProcesser>())
        {
            processer.Process(item.Name);
            foreach (string subItem in item.SubItemNames)
            {
                processer.Process(subItem);
            }
        }
        // Complete tells Unity IAP the purchase has been handled, so it is not handed over again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogWarning("IAP satin alma basarisiz : " + (product == null ? "?" : product.definition.id) + " " + reason);
    }
}
