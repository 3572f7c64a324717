// Stand-in for Unity's Ads, Analytics and In-App Purchasing services: each call logs its arguments; no service is reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// Every call writes its arguments to Debug.Log and answers at once. Ads are always ready and
	/// finish unless a test sets nextResult. Purchases call straight back into the IStoreListener
	/// and fail with PaymentDeclined unless paid is set.
	/// </summary>
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>The answer of the next Show with options; only a test sets it, and each Show
		/// puts it back to Finished.</summary>
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady(string placementId = null)
		{
			// This stub always returns true; Unity reports whether the placement has an ad loaded.
			Debug.Log("Advertisement.IsReady(" + placementId + ") -> true");
			return true;
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			// The callback runs before Show returns and no ad is shown; Unity calls it only once
			// the ad closes.
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			if (options == null)
			{
				Debug.Log("Advertisement.Show(" + placementId + ")");
				return;
			}
			Debug.Log("Advertisement.Show(" + placementId + ") -> " + result);
			options.resultCallback?.Invoke(result);
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Here the event is only logged; Unity sends it to its Analytics service.
			Debug.Log("Analytics.CustomEvent(" + customEventName + ", {"
				+ string.Join(", ", eventData.Select(e => e.Key + ": " + e.Value)) + "})");
		}

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Debug.Log("Analytics.Transaction(" + productId + ", " + amount + ", " + currency + ", "
				+ receiptPurchaseData + ", " + signature + ")");
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	/// <summary>Store-specific ids of a product: {id, store name} pairs.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

		public void Add(string id, string store) { idByStore[store] = id; }

		internal string For(string store) { return idByStore.TryGetValue(store, out string id) ? id : null; }

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return idByStore.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance()
		{
			Debug.Log("StandardPurchasingModule.Instance()");
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			Debug.Log("ConfigurationBuilder.Instance()");
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		/// <summary>The store-specific id is the one given for this platform's store, else the id.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
			string storeSpecificId = storeIDs?.For(apple ? AppleAppStore.Name : GooglePlay.Name) ?? id;
			Debug.Log("ConfigurationBuilder.AddProduct(" + id + ", " + type + ", " + storeSpecificId + ")");
			products.Add(new Product(new ProductDefinition(id, storeSpecificId)));
			return this;
		}
	}

	public class ProductDefinition
	{
		public readonly string id;
		public readonly string storeSpecificId;

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		public bool availableToPurchase = true;

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;

		internal ProductCollection(List<Product> all) { this.all = all; }

		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;

		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public static class UnityPurchasing
	{
		/// <summary>Only a test sets it: then InitiatePurchase pays (ProcessPurchase) instead of
		/// answering OnPurchaseFailed with PaymentDeclined.</summary>
		public static bool paid;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("UnityPurchasing.Initialize(" + builder.products.Count + " products)");
			// OnInitialized runs synchronously here with the builder's products; Unity answers
			// later, once the store has replied.
			listener.OnInitialized(new Controller(listener, builder.products), new Extensions());
		}

		class Controller : IStoreController
		{
			readonly IStoreListener listener;

			public Controller(IStoreListener listener, List<Product> products)
			{
				this.listener = listener;
				this.products = new ProductCollection(new List<Product>(products));
			}

			public ProductCollection products { get; }

			public void InitiatePurchase(Product product)
			{
				Debug.Log("IStoreController.InitiatePurchase(" + product.definition.id + ") -> " + (paid ? "paid" : "PaymentDeclined"));
				if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		class Extensions : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T>()
			{
				Debug.Log("IExtensionProvider.GetExtension<" + typeof(T).Name + ">()");
				return this is T extension ? extension : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("IAppleExtensions.RestoreTransactions() -> false");
				callback?.Invoke(false);
			}
		}
	}
}
