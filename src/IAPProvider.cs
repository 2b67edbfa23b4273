/*
 * Sets out what a store-specific in-app purchase backend must provide: setup with product IDs,
 * purchases, receipt lookup, refresh, restore and finish, with results reported through callback
 * properties.
 */
using System;
using System.Collections.Generic;

public interface IAPProvider
{
	void Init(string[] productIdentifiers, IAPStoreData storeData);
	void Purchase(IAPItemData item, int quantity);
	Action<bool> OnProductsReceived { get; set; }
	Receipt GetPendingReceipt(string productID);
	bool IsAnyReceiptPending();
	void GetAllPendingReceipts(OnPendingReceiptComplete callback);
	void RefreshReceipt(Receipt inReceipt);
	void RestorePurchases();
	void FinishPurchase(string transactionID);
	Action<bool> OnRestorePurchasesDone { get; set; }
	Action<PurchaseStatus, string, Receipt, string> OnPurchaseDone { get; set; }
}
public enum StoreType
{
	IOS,
	GOOGLE,
	AMAZON,
	VERIZON,
	/// <summary>
	/// COUNT is 4, one past the last store entry.
	/// </summary>
	COUNT
}
public enum IAPStoreCategory
{
	/// <summary>
	/// GEMS starts at 1, so MEMBERSHIP is 2 and no category is 0.
	/// </summary>
	GEMS = 1,
	MEMBERSHIP
}
public enum PurchaseStatus
{
	NONE,
	CANCELLED,
	SUCCESSFUL,
	FAILED
}
public delegate void OnPendingReceiptComplete(List<Receipt> receipt);
