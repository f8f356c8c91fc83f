/*
 * Registers four consumable coin products and one non-consumable ad-removal product with Unity IAP
 * at Start, and keeps the controller that OnInitialized hands back. The five public Buy methods
 * all go through BuyProductID, which only logs until that controller has arrived. ProcessPurchase
 * turns the product id into its saved effect: coins added to Coins, or Ads set to 1.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: four coin packs and the removal of ads. Coins are granted at 1000 per dollar.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance { get; set; }

    private IStoreController m_StoreController;

    public static string Coins5d = "coins_5_dollars";
    public static string Coins10d = "coins_10_dollars";
    public static string Coins25d = "coins_25_dollars";
    public static string Coins50d = "coins_50_dollars";
    public static string NoAds = "no_ads";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Initialization is skipped when a controller is already held, so it runs only once per
        // component.
        if (m_StoreController == null)
        { InitializePurchasing(); }
    }

    public void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(Coins5d, ProductType.Consumable);
        builder.AddProduct(Coins10d, ProductType.Consumable);
        builder.AddProduct(Coins25d, ProductType.Consumable);
        builder.AddProduct(Coins50d, ProductType.Consumable);
        builder.AddProduct(NoAds, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy5d() { BuyProductID(Coins5d); }
    public void Buy10d() { BuyProductID(Coins10d); }
    public void Buy25d() { BuyProductID(Coins25d); }
    public void Buy50d() { BuyProductID(Coins50d); }
    public void BuyNoAds() { BuyProductID(NoAds); }

    void BuyProductID(string productId)
    {
        if (m_StoreController == null)
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }
        Product product = m_StoreController.products.WithID(productId);
        // An unknown id gives null, and then nothing is bought and only a log line is written.
        if (product != null && product.availableToPurchase)
        { m_StoreController.InitiatePurchase(product); }
        else
        { Debug.Log("BuyProductID: FAIL. Product not found or not available: " + productId); }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        // The ids are compared ordinally, so they must match exactly, including case. Example:
        // coins_10_dollars adds 10000, so a saved 2500 becomes 12500.
        if (String.Equals(id, Coins5d, StringComparison.Ordinal))
        { AddCoins(5000); }
        else if (String.Equals(id, Coins10d, StringComparison.Ordinal))
        { AddCoins(10000); }
        else if (String.Equals(id, Coins25d, StringComparison.Ordinal))
        { AddCoins(25000); }
        else if (String.Equals(id, Coins50d, StringComparison.Ordinal))
        { AddCoins(50000); }
        else if (String.Equals(id, NoAds, StringComparison.Ordinal))
        { PlayerPrefs.SetFloat("Ads", 1); }
        else
        { Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + id); }
        // Complete is returned for every id, recognised or not, so the store treats each purchase
        // as delivered and does not send it again.
        return PurchaseProcessingResult.Complete;
    }

    void AddCoins(float coins)
    {
        // A missing Coins key reads as 0, so the first grant starts from nothing.
        PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + coins);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
    }
}
