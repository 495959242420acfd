/*
 * Sets up Unity IAP with three consumable star packs and credits stars when a purchase completes.
 * The controller and extension provider are static and filled by OnInitialized, so initialization
 * runs once per app run. Purchase and restore calls do nothing until it has succeeded. BuyInApp
 * maps a price label to a product id, ProcessPurchase adds the pack's stars to the saved total and
 * tells the menu if one is open, and a failed purchase shows a message through GameMenu.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Registered as consumables, so each pack can be bought again and again.
    /// </summary>
    public static string IAP1 = "com.snake.mobile.space.package1";
    public static string IAP2 = "com.snake.mobile.space.package2";
    public static string IAP3 = "com.snake.mobile.space.package3";
    string Notification = "You do not buy this package";

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    public void InitializePurchasing() {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(IAP1, ProductType.Consumable);
        builder.AddProduct(IAP2, ProductType.Consumable);
        builder.AddProduct(IAP3, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// Only the exact labels "0.99$", "2.99$" and "3.99$" start a purchase; any other text is
    /// ignored.
    /// </summary>
    public void BuyInApp(string money)
    {
        switch (money)
        {
            case "0.99$":
                BuyProductID(IAP1);
                break;
            case "2.99$":
                BuyProductID(IAP2);
                break;
            case "3.99$":
                BuyProductID(IAP3);
                break;
        }
    }
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // Unknown or unavailable products are skipped without any callback, so the UI gets
            // neither success nor failure.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        // Restore runs only on Apple platforms, and its result is ignored; elsewhere the call does
        // nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {

            });
        }
    }

    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }
    /// <summary>
    /// Stars are credited here. Returning Complete tells Unity IAP the purchase is finished, so it
    /// is not sent again for delivery.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, IAP1, StringComparison.Ordinal))
        {
            // With a saved total the pack is added, so 120 stars plus this pack gives 220; with no
            // key yet, the pack amount becomes the total.
            if (PlayerPrefs.HasKey("Stars"))
                PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") + 100);
            else
                PlayerPrefs.SetInt("Stars", 100);
            // The menu is told only when a GameMenu is in the scene; otherwise the stars are still
            // saved.
            if (FindObjectOfType<GameMenu>() != null)
            {
                Singleton<GameMenu>.Instance.AfterBuyStarsInAppComplete(100);
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAP2, StringComparison.Ordinal))
        {
            if (PlayerPrefs.HasKey("Stars"))
                PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") + 450);
            else
                PlayerPrefs.SetInt("Stars", 450);
            if (FindObjectOfType<GameMenu>() != null)
            {
                Singleton<GameMenu>.Instance.AfterBuyStarsInAppComplete(450);
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAP3, StringComparison.Ordinal))
        {
            if (PlayerPrefs.HasKey("Stars"))
                PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars") + 1000);
            else
                PlayerPrefs.SetInt("Stars", 1000);
            if (FindObjectOfType<GameMenu>() != null)
            {
                Singleton<GameMenu>.Instance.AfterBuyStarsInAppComplete(1000);
            }
        }
        // Product ids that match none of the three credit nothing but are still completed.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Every failure reason shows the same fixed message.
        Singleton<GameMenu>.Instance.AfterBuySungFailed(Notification);
    }
}
