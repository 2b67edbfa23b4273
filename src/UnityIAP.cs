/*
 * Connects Unity IAP to the IAPProvider interface for Google Play purchases. Init registers the
 * available single-purchase items from the store data, and the store answers through
 * OnInitialized, which marks items available and sets their prices, or through OnInitializeFailed;
 * both report through OnProductsReceived. Each purchase the store delivers is added to a pending
 * list and left unconfirmed, and if a Purchase call started it, it is turned into a Receipt and
 * reported through OnPurchaseDone. Callers fetch receipts for held purchases with
 * GetPendingReceipt or GetAllPendingReceipts, then call FinishPurchase to confirm each one with
 * the store and drop it from the list.
 */
using System;
using System.Collections.Generic;
using BELNOTEC.Framework;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAP : MonoBehaviour, IAPProvider, IStoreListener
{
    public LocaleString _RefreshReceiptText = new LocaleString("There was an issue with validating your purchase. Do you wish to try to validate the purchase again?");
    public LocaleString _RefreshReceiptTitleText = new LocaleString("Receipt Validation");

    public FakeStoreUIMode _FakeStoreUIMode;

    /// <summary>
    /// Set by Purchase and cleared once an outcome is reported, by initialization or by
    /// FinishPurchase; ProcessPurchase reports a delivered purchase through OnPurchaseDone only
    /// while this is true.
    /// </summary>
    private bool mIsNewPurchase = false;

    private IAPStoreData mStoreData;
    private OnPendingReceiptComplete mReceiptCallback;
    private IStoreController mStoreController;
    private IExtensionProvider mIAPExtension;

    /// <summary>
    /// Purchases delivered by the store but not yet confirmed. The list is created on the first
    /// ProcessPurchase, and only FinishPurchase removes entries.
    /// </summary>
    private List<Product> mPendingProducts;
    private Receipt mCurrentPendingReceipt;
    private List<Receipt> mPendingReceipts;

    private void Start()
    {
        // Registers this component with IAPManager when Unity starts it, so IAPManager can route
        // calls here.
        IAPManager.SetProvider(this);
    }

    #region interface events
    //IAPProvider Interface impementation event getters
    public Action<PurchaseStatus, string, Receipt,string> OnPurchaseDone { get; set; }
    public Action<bool> OnProductsReceived { get; set; }
    public Action<bool> OnRestorePurchasesDone { get; set; }


    #endregion

    #region Common Members
    public void Init(string[] productIdentifiers, IAPStoreData storeData)
    {
        mStoreData = storeData;
        // Only exceptions thrown while setting up are caught here. A failure the store reports
        // later arrives through OnInitializeFailed, which also sends false.
        try
        {
            InitUnityIAP();
        }
        catch (Exception e)
        {
            UtDebug.LogError("*****Error came while initializing Unity purchasing***** : " + e.Message);
            if (OnProductsReceived != null)
            {
                OnProductsReceived(false);
            }
        }
    }
    #endregion

    #region Unity IAP

    private void InitUnityIAP()
    {
        //Watch out that target reference resolution in 2D render canvas is match width because fake store UI change it for certain reason required changes on runtime
        var module = StandardPurchasingModule.Instance(AppStore.GooglePlay);
        module.useFakeStoreUIMode = _FakeStoreUIMode;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(ProductSettings.pInstance.GetCustomKeyValue("GooglePlayPublicKey"));

        foreach (IAPItemCategory category in mStoreData.CategoryData)
        {

            foreach (IAPItemData item in category.ItemDataList)
            {
                // Only items with PurchaseType 0 that are already marked available are registered.
                // Any other item is never sent to the store, so OnInitialized cannot mark it
                // available.
                if (item.PurchaseType == 0 && item.ItemAvailable == true)
                {
                    builder.AddProduct(item.AppStoreID, item.ItemType);
                }
            }
        }
        // Initialization completes asynchronously; the store calls back OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        mIAPExtension = extensions;
        mIAPExtension.GetExtension<IAppleExtensions>().RegisterPurchaseDeferredListener(OnDeferred);
        foreach (IAPItemCategory category in mStoreData.CategoryData)
        {
            foreach (IAPItemData item in category.ItemDataList)
            {
                if (item.PurchaseType != 0)
                {
                    continue;
                }

                // Availability is reset before matching, so a PurchaseType 0 item stays
                // unavailable unless the store returned a product with the same ID that can be
                // bought. FormattedPrice changes only when the store supplies a non-empty price
                // string; otherwise the earlier value is kept.
                item.ItemAvailable = false;
                foreach (Product product in controller.products.all)
                {
                    if (product.definition.id == item.AppStoreID && product.availableToPurchase)
                    {
                        string proudctPrice = product.metadata.localizedPriceString;
                        UtDebug.Log("Product available: " + product.definition.id + " price: " + product.metadata.localizedPriceString + " price ISO Code " + product.metadata.isoCurrencyCode);
                        if (string.IsNullOrEmpty(proudctPrice) == false)
                        {
                            if (proudctPrice.Contains(char.ConvertFromUtf32(8377)))         //Unity IAP sends rupee format other than INR but NGUI cannot display that format
                            {
                                proudctPrice = proudctPrice.Replace(char.ConvertFromUtf32(8377), "INR");
                            }
                            item.FormattedPrice = proudctPrice;
                        }

                        item.ItemAvailable = true;
                    }
                }
            }
        }

        mIsNewPurchase = false;

        if (OnProductsReceived != null)
        {
            OnProductsReceived(true);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        UtDebug.LogError("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                UtDebug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                UtDebug.LogError("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                UtDebug.LogError("No products available for purchase!");
                break;
        }

        if (OnProductsReceived != null)
        {
            OnProductsReceived(false);
        }
    }

    /// <summary>
    /// The quantity argument does not reach the store; each call starts one purchase of the item's
    /// store ID.
    /// </summary>
    public void Purchase(IAPItemData item, int quantity)
    {
        mIsNewPurchase = true;
        mStoreController.InitiatePurchase(item.AppStoreID);
    }

    public void RefreshReceipt(Receipt inReceipt)
    {
        UtDebug.Log("Refresh Receipt not available for these platforms");
        // No receipt refresh happens here: the receipt passed in is reported back at once as
        // successful, with its own item and transaction IDs.
        if (OnPurchaseDone != null)
        {
            OnPurchaseDone(PurchaseStatus.SUCCESSFUL, inReceipt.ItemID, inReceipt, inReceipt.TransactionID);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        UtDebug.Log("PurchaseComplete ID : "+e.purchasedProduct.definition.storeSpecificId + ", transactionID : " + e.purchasedProduct.transactionID);
        if(mPendingProducts == null)
        {
            mPendingProducts = new List<Product>();
        }
        // A purchase counts as a duplicate only when both the store-specific ID and the
        // transaction ID match, so the same transaction delivered twice is kept once.
        Product product = mPendingProducts.Find(x => (x.definition.storeSpecificId == e.purchasedProduct.definition.storeSpecificId) && (x.transactionID == e.purchasedProduct.transactionID) );
        if (product == null)
        {
            UtDebug.Log("Adding new product to pending : " + e.purchasedProduct.definition.storeSpecificId);
            mPendingProducts.Add(e.purchasedProduct);
        }
        else
        {
            UtDebug.Log("Purchased product is already available in pending: " + product.definition.storeSpecificId);
        }
        
        if (mIsNewPurchase)
        {
            OnProcessPurchase(e, e.purchasedProduct.receipt);
        }
        // Returning Pending leaves the transaction unconfirmed with the store until FinishPurchase
        // calls ConfirmPendingPurchase. Purchases that arrive without a Purchase call in progress
        // are only stored, and are reported through GetAllPendingReceipts.
        return PurchaseProcessingResult.Pending;
    }

    private void OnProcessPurchase(PurchaseEventArgs e,string inReceipt)
    {
        Receipt iapReceipt = GenerateIAPReceipt(e.purchasedProduct.definition.storeSpecificId, e.purchasedProduct.transactionID, e.purchasedProduct.receipt);

        // The flag is cleared before the callback runs, so a handler that starts another purchase
        // sets it again without it being lost.
        mIsNewPurchase = false;
        if (OnPurchaseDone != null)
        {
            OnPurchaseDone(PurchaseStatus.SUCCESSFUL, iapReceipt.ItemID, iapReceipt,e.purchasedProduct.transactionID);
        }
    }

    private Receipt GenerateIAPReceipt(string productID, string transactionID, string receipt)
    {
        // An empty or null receipt string gives a null Receipt, and callers skip such a purchase.
        if (string.IsNullOrEmpty(receipt))
        {
            return null;
        }

        UtDebug.Log("Generating IAP Reciept on product: " + productID + " Receipt: "+receipt);
        Receipt iapReceipt = new Receipt();

        // The type defaults to Consumable and switches to NonConsumable only when the store data
        // puts the product's category in NON_CONSUMABLE_TYPE.
        ItemType itemType = ItemType.Consumable;
        if(mStoreData.GetIAPCategoryType(productID) == IAPCategoryType.NON_CONSUMABLE_TYPE)
        {
            itemType = ItemType.NonConsumable;
        }

        iapReceipt.Signature = string.Empty;
        iapReceipt.Quantity = 1;
        iapReceipt.ItemTypeID = itemType;
        iapReceipt.ItemID = productID;
        // Both IDs start as the store's transaction ID. TransactionID is replaced further down by
        // the Google order ID when there is one, while UniqueID keeps the store value.
        iapReceipt.UniqueID = transactionID;
        iapReceipt.TransactionID = transactionID;

        // The receipt is JSON nested three levels deep. The outer object's Payload entry is a JSON
        // string holding json and signature, and json is itself a JSON string. For example, a
        // Payload whose json holds orderId "A1" and whose signature is "S" gives TransactionID
        // "A1" and Signature "S". The outer object must contain Payload, because the dictionary
        // indexer throws when the key is absent.
        var deserialized = JsonConvert.DeserializeObject<Dictionary<string, object>>(receipt);
        string payLoad = (string)deserialized["Payload"];

        var payloadObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(payLoad);
        if (payloadObj.ContainsKey("json"))
        {
            string googleReceipt = (string)payloadObj["json"];
            iapReceipt.VendorReceipt = googleReceipt;

            string signature = (string)payloadObj["signature"];
            var googleReceiptObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(googleReceipt);
            string googleOrderID = string.Empty;
            if (googleReceiptObj.ContainsKey("orderId"))
            {
                googleOrderID = (string)googleReceiptObj["orderId"];
                iapReceipt.TransactionID = googleOrderID;
            }


            iapReceipt.ThirdPartyUserID = string.Empty;
            iapReceipt.Signature = signature;
        }
        else
        {
            // In this case the receipt is still returned, with an empty Signature and no
            // VendorReceipt.
            UtDebug.LogError("***Google Receipt format is incorrect***");
        }
        return iapReceipt;
    }

    public bool IsAnyReceiptPending()
    {
        if(mPendingProducts != null && mPendingProducts.Count>0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Receipt GetPendingReceipt(string productID)
    {
        if (mPendingProducts != null && mPendingProducts.Count > 0)
        {
            // When several pending purchases share the product ID, the first one added is used.
            Product item = mPendingProducts.Find(x => x.definition.storeSpecificId == productID);
            if (item != null)
            {
                Receipt iapReceipt = GenerateIAPReceipt(productID, item.transactionID, item.receipt);
                if (iapReceipt != null)
                {
                    return iapReceipt;
                }
            }
        }
        return null;
    }

    public void GetAllPendingReceipts(OnPendingReceiptComplete callback)
    {
        if(mPendingProducts != null)
        {
            UtDebug.Log("Pending producs sync,,,  product count: "+ mPendingProducts.Count);
        }
        else
        {
            UtDebug.LogError("Pending producs sync,,,  product is NULL: ");
        }

        // The callback gets null when nothing is pending. Otherwise it is called synchronously
        // with the list that persists in mPendingReceipts. Receipts from earlier calls stay in
        // that list, and a new receipt is added only when no entry has the same item ID and
        // transaction ID.
        if (mPendingProducts != null && mPendingProducts.Count > 0)
        {
            mReceiptCallback = callback;
            if (mPendingReceipts == null)
            {
                mPendingReceipts = new List<Receipt>();
            }
            foreach (Product item in mPendingProducts)
            {
                Receipt iapReceipt = GenerateIAPReceipt(item.definition.storeSpecificId, item.transactionID, item.receipt);
                if (iapReceipt != null)
                {
                    Receipt existingReceipt = mPendingReceipts.Find(x => ((x.ItemID == iapReceipt.ItemID) && (x.TransactionID == iapReceipt.TransactionID)));
                    if (existingReceipt == null)
                    {
                        mPendingReceipts.Add(iapReceipt);
                    }
                }
            }

            if (mReceiptCallback != null)
            {
                mReceiptCallback(mPendingReceipts);
                mReceiptCallback = null;
            }
        }
        else
        {
            if (callback != null)
            {
                callback(null);
            }
        }
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        UtDebug.LogError("Purchase Failed: " + item.definition.id + " Reason: " + r);

        mIsNewPurchase = false;
        if (OnPurchaseDone != null)
        {
            // Only a user cancellation is reported as CANCELLED; every other failure reason
            // becomes FAILED. In both cases there is no receipt and the transaction ID is empty.
            if(r == PurchaseFailureReason.UserCancelled)
            {
                OnPurchaseDone(PurchaseStatus.CANCELLED, item.definition.id, null,string.Empty);
            }
            else
            {
                OnPurchaseDone(PurchaseStatus.FAILED, item.definition.id, null, string.Empty);
            }
        }
    }

    /// <summary>
    /// Only logs; this method does not raise OnRestorePurchasesDone.
    /// </summary>
    public void RestorePurchases()
    {
        UtDebug.Log("IOS Restore Purchases Called");
    }

    public void FinishPurchase(string transactionID)
    {
        UtDebug.Log("Finish purchase in process for transaction: "+ transactionID);
        if (mPendingProducts == null || mPendingProducts.Count == 0)
        {
            return;
        }
        // The match is on the store's transactionID kept on the pending Product. An ID that
        // matches nothing, or a call with an empty list, confirms nothing.
        Product product = mPendingProducts.Find(x => x.transactionID == transactionID);
        mIsNewPurchase = false;
        UtDebug.Log("Finish purchase in process searched in pending count: " + mPendingProducts.Count+" found: "+ (product != null));
        if (product != null)
        {
            UtDebug.Log("Finish purchase for product " + product.definition.storeSpecificId);
            // The product is removed from the pending list before being confirmed, so a repeated
            // call with the same ID finds nothing and does not confirm it again.
            mPendingProducts.Remove(product);
            mStoreController.ConfirmPendingPurchase(product);
        }
    }


    private void OnPurchasesRestored(bool success)
    {
        if (OnRestorePurchasesDone != null)
        {
            OnRestorePurchasesDone(success);
        }
    }

    /// <summary>
    /// iOS Specific
    /// This is called when an attempted purchase transaction 
    /// is in a deferred state.
    /// see http://docs.unity3d.com/ScriptReference/RuntimePlatform.IPhonePlayer.html
    /// </summary>
    /// <param name="item">Item.</param>
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    #endregion
}
