// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in. Initialization hands the
// listener the products of the ConfigurationBuilder (once the device is online, as the real store
// keeps retrying); a purchase is answered unpaid (OnPurchaseFailed) unless a test has set
// PurchasingStandIn.NextPurchasePaid, which lets the next one through ProcessPurchase (with a
// receipt in Google Play's form, since the game asks for the GooglePlay store).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum AppStore { NotSpecified = 0, GooglePlay = 1, AmazonAppStore = 2, AppleAppStore = 5, fake = 8 }

	public enum FakeStoreUIMode { Default = 0, StandardUser = 1, DeveloperUser = 2 }

	public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

	public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3,
		UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7
	}

	public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }

	// Test hook: only a test sets it. The next purchase is paid, then it falls back to false.
	public static class PurchasingStandIn
	{
		public static bool NextPurchasePaid;

		internal static void ResetState() { NextPurchasePaid = false; }
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreConfiguration
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private StandardPurchasingModule() { }

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		/// <summary>
		/// The androidStore argument is ignored and every call builds a new module; in Unity IAP it
		/// selects which Android store the module uses.
		/// </summary>
		public static StandardPurchasingModule Instance(AppStore androidStore) { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		private readonly StandInStore mStore = new StandInStore();
		internal readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();

		private ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			mProducts.Add(new ProductDefinition(id, id, type));
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)mStore; }

		internal StandInStore Store { get { return mStore; } }
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }

		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	// The stand-in store answers like Unity IAP's own fake store.
	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; }
		public string isoCurrencyCode { get; }
		public decimal localizedPrice { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		private readonly Product[] mProducts;

		internal ProductCollection(Product[] products) { mProducts = products; }

		public Product[] all { get { return mProducts; } }

		public Product WithID(string id)
		{
			foreach (Product p in mProducts) if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			builder.Store.Initialize(listener, builder.mProducts);
		}
	}

	internal sealed class StandInStore : IGooglePlayConfiguration, IAppleExtensions, IExtensionProvider, IStoreController
	{
		private IStoreListener mListener;
		private ProductCollection mProducts;
		private readonly List<Product> mPending = new List<Product>();
		private string mPublicKey;
		private Action<Product> mDeferredListener;

		public ProductCollection products { get { return mProducts; } }

		public void SetPublicKey(string key) { mPublicKey = key; }
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { mDeferredListener = callback; }
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		internal void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
		{
			mListener = listener;
			List<Product> list = new List<Product>();
			foreach (ProductDefinition d in definitions)
			{
				// Every product gets the same fixed price of 0.01 USD and is always available to
				// purchase; in Unity IAP, price and availability come from the store.
				Product p = new Product(d, new ProductMetadata("$0.01", "USD", 0.01m));
				p.availableToPurchase = true;
				list.Add(p);
			}
			mProducts = new ProductCollection(list.ToArray());
			EngineHost.Post(TryInitialize);
		}

		// Offline, the store keeps retrying until the device is online.
		private void TryInitialize()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) { EngineHost.Post(TryInitialize); return; }
			if (mProducts.all.Length == 0) mListener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else mListener.OnInitialized(this, this);
		}

		public void InitiatePurchase(string productId)
		{
			Product p = mProducts.WithID(productId);
			if (p == null)
			{
				Debug.LogError("Unable to purchase unknown product with id: " + productId);
				p = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), new ProductMetadata("", "", 0m));
				EngineHost.Post(() => mListener.OnPurchaseFailed(p, PurchaseFailureReason.ProductUnavailable));
				return;
			}
			InitiatePurchase(p);
		}

		public void InitiatePurchase(Product product)
		{
			bool paid = PurchasingStandIn.NextPurchasePaid;
			PurchasingStandIn.NextPurchasePaid = false;
			EngineHost.Post(() => Answer(product, paid));
		}

		private void Answer(Product product, bool paid)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) { mListener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); return; }
			if (mPending.Contains(product)) { mListener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending); return; }
			if (!paid) { mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = GoogleReceipt(product);
			// Pending until confirmed (the listener may confirm it at once, inside ProcessPurchase).
			mPending.Add(product);
			if (mListener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) mPending.Remove(product);
		}

		public void ConfirmPendingPurchase(Product product) { mPending.Remove(product); }

		// A Google Play receipt as Unity IAP hands it on: its Payload is JSON holding the purchase
		// data ("json", with the order id) and its "signature" (none: the stand-in signs nothing).
		private static string GoogleReceipt(Product product)
		{
			string json = "{\"orderId\":\"GPA.STANDIN-" + product.transactionID + "\",\"productId\":\"" + product.definition.storeSpecificId + "\",\"purchaseToken\":\"" + product.transactionID + "\"}";
			string payload = "{\"json\":" + System.Text.Json.JsonSerializer.Serialize(json) + ",\"signature\":\"\"}";
			return "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":" + System.Text.Json.JsonSerializer.Serialize(payload) + "}";
		}
	}
}
