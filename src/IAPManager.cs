using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app purchases through the platform provider (IAPProvider, set by UnityIAP). Lives in the boot
/// scene and survives level loads. IAPInit hands the store's products to the provider; pIsReady is
/// true once the provider has answered (products received or not). Listeners added with
/// AddToMsglist get "OnIsBillingSupported" (true/false) when it answers, "OnProductListRequestFailed"
/// when the store could not be reached, the results of purchases (PurchaseProduct) and restores.
/// </summary>
public class IAPManager : MonoBehaviour
{
	private static IAPManager mInstance = null;
	private static IAPProvider mProvider = null;
	private static bool mIsReady = false;
	private static bool mStoreAvailable = false;

	private IAPStoreData mStoreData = null;
	private List<GameObject> mMsgList = new List<GameObject>();
	private GameObject mPurchaseMsgObject = null;

	public static IAPManager pInstance
	{
		get { return mInstance; }
	}

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	private void Awake()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The provider may come before or after IAPInit; the store is initialized once both are there.
	/// </summary>
	public static void SetProvider(IAPProvider inProvider)
	{
		mProvider = inProvider;
		if (mInstance != null && mInstance.mStoreData != null)
		{
			mInstance.InitProvider();
		}
	}

	public void IAPInit(IAPStoreData inStoreData)
	{
		mStoreData = inStoreData;
		if (mProvider != null)
		{
			InitProvider();
		}
	}

	public void AddToMsglist(GameObject inObject)
	{
		if (inObject != null && !mMsgList.Contains(inObject))
		{
			mMsgList.Add(inObject);
		}
	}

	public void RemoveFromMsglist(GameObject inObject)
	{
		mMsgList.Remove(inObject);
	}

	/// <summary>
	/// Starts a purchase of the item through the provider. The result goes to the message list and
	/// to inMsgObject: "OnPurchaseSuccessful", "OnPurchaseFailed" or "OnPurchaseCancelled", each with
	/// the product id. A successful purchase is then finished with the store.
	/// </summary>
	public void PurchaseProduct(IAPItemData inItem, IAPStoreCategory inCategory, GameObject inMsgObject)
	{
		mPurchaseMsgObject = inMsgObject;
		if (mProvider == null || !mStoreAvailable)
		{
			UtDebug.LogError("IAPManager: store not ready, can't purchase " + inItem.AppStoreID);
			StartCoroutine(PurchaseFailedLater(inItem.AppStoreID));
			return;
		}
		UtDebug.Log("IAPManager: purchase " + inItem.AppStoreID + " (" + inCategory + ")");
		mProvider.Purchase(inItem, 1);
	}

	public void RestorePurchases()
	{
		if (mProvider != null)
		{
			mProvider.RestorePurchases();
		}
	}

	// Answered a frame later, as the provider answers: the caller first shows that it waits.
	private IEnumerator PurchaseFailedLater(string inProductID)
	{
		yield return null;
		SendToListeners("OnPurchaseFailed", inProductID);
		mPurchaseMsgObject = null;
	}

	private void OnPurchaseDone(PurchaseStatus inStatus, string inProductID, Receipt inReceipt, string inTransactionID)
	{
		UtDebug.Log("IAPManager: purchase of " + inProductID + " " + inStatus);
		switch (inStatus)
		{
			case PurchaseStatus.SUCCESSFUL:
				SendToListeners("OnPurchaseSuccessful", inProductID);
				mProvider.FinishPurchase(inTransactionID);
				break;
			case PurchaseStatus.CANCELLED:
				SendToListeners("OnPurchaseCancelled", inProductID);
				break;
			default:
				SendToListeners("OnPurchaseFailed", inProductID);
				break;
		}
		mPurchaseMsgObject = null;
	}

	private void OnRestorePurchasesDone(bool inSuccess)
	{
		if (inSuccess)
		{
			SendToListeners("OnRestoreTransactionsSuccess", null);
		}
		else
		{
			SendToListeners("OnRestoreTransactionsFailed", "Restore failed");
		}
	}

	/// <summary>
	/// The message goes once to each listener and to the object of the purchase under way.
	/// </summary>
	private void SendToListeners(string inMessage, object inValue)
	{
		List<GameObject> listeners = new List<GameObject>(mMsgList);
		if (mPurchaseMsgObject != null && !listeners.Contains(mPurchaseMsgObject))
		{
			listeners.Add(mPurchaseMsgObject);
		}
		foreach (GameObject listener in listeners)
		{
			if (listener != null)
			{
				listener.SendMessage(inMessage, inValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void InitProvider()
	{
		List<string> productIDs = new List<string>();
		foreach (IAPItemCategory category in mStoreData.CategoryData)
		{
			foreach (IAPItemData item in category.ItemDataList)
			{
				productIDs.Add(item.AppStoreID);
			}
		}

		mProvider.OnProductsReceived = OnProductsReceived;
		mProvider.OnPurchaseDone = OnPurchaseDone;
		mProvider.OnRestorePurchasesDone = OnRestorePurchasesDone;
		mProvider.Init(productIDs.ToArray(), mStoreData);
	}

	private void OnProductsReceived(bool inSuccess)
	{
		UtDebug.Log("IAPManager: products received = " + inSuccess);
		mIsReady = true;
		mStoreAvailable = inSuccess;

		SendToListeners("OnIsBillingSupported", inSuccess);
		if (!inSuccess)
		{
			SendToListeners("OnProductListRequestFailed", "Store not available");
		}
	}
}
