/*
 * Sets up Unity IAP with a single non-consumable "remove_ads" product, mapped to its Google Play
 * id, and keeps the controller returned on initialization. PurchaseAdRemover starts that purchase,
 * and a processed purchase is passed to the scene's GuiPurchaser, which stores the ad-free flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class AltevelStore : MonoBehaviour, IStoreListener
{

    private IStoreController controller;
    private IExtensionProvider extensions;

    void Awake()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("remove_ads", ProductType.NonConsumable, new IDs
            {
                { "unity3d.nonconsumable.ads", GooglePlay.Name },
            });
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        KLogger.Log("OnInitialized");
        this.controller = controller;
        this.extensions = extensions;
        new AltevelStore();
    }

    /// <summary>
    /// Needs OnInitialized to have run first; until then controller is null and this throws.
    /// </summary>
    public void GetPurchData()
    {
        foreach(var item in controller.products.all)
        {
            Debug.Log(item.metadata.localizedTitle);
            Debug.Log(item.metadata.localizedDescription);
            Debug.Log(item.metadata.localizedPriceString);

            KLogger.Log(item.metadata.localizedTitle);
            KLogger.Log(item.metadata.localizedDescription);
            KLogger.Log(item.metadata.localizedPriceString);
        }
    }

    /// <summary>
    /// Same precondition as GetPurchData: controller is set only by OnInitialized.
    /// </summary>
    public void PurchaseAdRemover()
    {
        KLogger.Log("Trying PurchaseAdRemover");
        controller.InitiatePurchase("remove_ads");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        KLogger.Log("OnInitializeFailed: " + error);
    }

    /// <summary>
    /// Any processed purchase, whatever its product id, is handled as the ad remover. Returning
    /// Complete tells Unity IAP the purchase is finished and need not be delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        KLogger.Log("PurchaseProcessingResult.Complete");
        FindObjectOfType<GuiPurchaser>().Purchaise();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        KLogger.Log("OnPurchaseFailed: " + p);
    }
}
