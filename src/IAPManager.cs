using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app purchases through the platform provider (IAPProvider, set by UnityIAP). Lives in the boot
/// scene and survives level loads. IAPInit hands the store's products to the provider; pIsReady is
/// true once the provider has answered (products received or not). Listeners added with
/// AddToMsglist get "OnProductListRequestFailed" when the store could not be reached.
/// </summary>
public class IAPManager : MonoBehaviour
{
	private static IAPManager mInstance = null;
	private static IAPProvider mProvider = null;
	private static bool mIsReady = false;

	private IAPStoreData mStoreData = null;
	private List<GameObject> mMsgList = new List<GameObject>();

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

	public void PurchaseProduct(IAPItemData inItem, IAPStoreCategory inCategory, GameObject inMsgObject)
	{
		throw new NotImplementedException("IAPManager.PurchaseProduct: store purchases (later job)");
	}

	public void RestorePurchases()
	{
		throw new NotImplementedException("IAPManager.RestorePurchases: store purchases (later job)");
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
		mProvider.Init(productIDs.ToArray(), mStoreData);
	}

	private void OnProductsReceived(bool inSuccess)
	{
		UtDebug.Log("IAPManager: products received = " + inSuccess);
		mIsReady = true;

		if (!inSuccess)
		{
			foreach (GameObject listener in mMsgList.ToArray())
			{
				if (listener != null)
				{
					listener.SendMessage("OnProductListRequestFailed", "Store not available", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
