using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using Server;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Both references are static, so every instance shares one store connection. Start only begins
    /// initialization while the controller is still null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    //Azonosítják a purchases a store specific terminologyoban.
    public static string PRODUCT_500_GOLD = "gold_500";
    public static string PRODUCT_1000_GOLD = "gold_1000";
    public static string PRODUCT_2000_GOLD = "gold_2000";
    public static string PRODUCT_5000_GOLD = "gold_5000";
    public static string PRODUCT_10000_GOLD = "gold_10000";
    public static string PRODUCT_50000_GOLD = "gold_50000";
    //Ez egy játék specifikus megnevezés az előfizetésekre
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    private static System.Action<bool> ac;

    void Start()
    {
        //If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            //Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        //If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            //... we are done here.
            return;
        }

        //Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Add a product to sell / restore by way of its identifier, associating the general identifier
        //with its store-specific identifiers.
        builder.AddProduct(PRODUCT_500_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_1000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_2000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_5000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_10000_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_50000_GOLD,ProductType.Consumable);

        //Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        //and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // Ezek a VÁSÁRLÁS gombok

    public void Buy_Gold_(int gold)
    {
        // Only these six amounts start a purchase. Any other value falls through without a log.
        switch (gold)
        {
            case 500:
                BuyProductID(PRODUCT_500_GOLD);
                break;
            case 1000:
                BuyProductID(PRODUCT_1000_GOLD);
                break;
            case 2000:
                BuyProductID(PRODUCT_2000_GOLD);
                break;
            case 5000:
                BuyProductID(PRODUCT_5000_GOLD);
                break;
            case 10000:
                BuyProductID(PRODUCT_10000_GOLD);
                break;
            case 50000:
                BuyProductID(PRODUCT_50000_GOLD);
                break;
        }
    }

    void BuyProductID(string productId)
    {
        //Ha sikerült az initializálás ...
        if (IsInitialized())
        {
            //... akkor kikeresi a terméket és ellenörzi hogy elérhető-e a vásárlás.
            Product product = m_StoreController.products.WithID(productId);

            //Ha létezik és elérhető akkor megkezdi a vásárlást ...
            if (product != null && product.availableToPurchase)
            {
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not here.
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                //... Kezdeményezi a vásárlást, ami vagy siker vagy nem siker ...
                m_StoreController.InitiatePurchase(product);
            }
            // ... Vagy nem talál meg vagy nincs elérhető.
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        //Ha nem sikerül az initializálás ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        //Ha még nincs elindítva ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        //Csak Apple platformon lehet elérni.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            //Encapsulated Platform API-ra való hivatkozás.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The result only reports whether the restore request ran. Restored transactions are
            // delivered through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                //If no further messages, no purchases available to restore.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // "ASYNC HÍVÁS"
    //

    //This is called when Unity Purchasing has been successfully initialized. Buying and Restoring are now possible.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Setting both references is what makes IsInitialized true and enables buying and
        // restoring.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    //This is called when Unity Purchasing failed to Initialize. Buying and Restoring are not possible.
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The references stay null after a failure, so every later buy or restore only logs.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    //
    // COMPLETING TRANSACTIONS
    //

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison, so the ID must match exactly, including case.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_500_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The first argument is the euro amount reported to the server and the second is the
            // gold credited. 500 gold costs 4 and 50000 costs 200, so the rate rises from 125 to
            // 250 gold per euro.
            buyGold(4,500);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_1000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            buyGold(7,1000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_2000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            buyGold(13,2000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            buyGold(30,5000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_10000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            buyGold(55,10000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_50000_GOLD, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            buyGold(200, 50000);
        }

        //Minden más termékazonosító esetén ...
        else
        {
            // An unrecognized ID is only logged. The method still returns Complete below, so the
            // store treats this purchase as finished.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult::Pending when still
        // saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    //Fail esetén csak logoljuk és nem csinálunk semmit.
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs storeSpecificId, which can differ from the definition.id logged elsewhere.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId,failureReason));
    }

    //A sikeres vásárlást a szervernek jelentő fgv.
    private void buyGold(int euro, int getGold){
        Dictionary<string,string> datas = new Dictionary<string,string>();

        datas.Add("charactername", GameLogic.characterName);
        datas.Add("euro",euro.ToString());
        datas.Add("gold", getGold.ToString());
        JsonResponse response = Server.Server.sendRequest(Page.Payment, Option.add, datas, GameLogic.userName);

        // Character data is fetched again right after the payment request.
        MultiThreadingManager.CharacterThread.GetData();
    }
}
