// Stands in for Unity IAP (UnityEngine.Purchasing): the store initialises with products that have no receipt and refuses every purchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IExtensionProvider {}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string pProductId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController pController, IExtensionProvider pExtensions);
		void OnInitializeFailed(InitializationFailureReason pError);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pArgs);
		void OnPurchaseFailed(Product pProduct, PurchaseFailureReason pReason);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : List<string>
	{
		public void Add(string pId, string pStore)
		{
			Add(pStore + ":" + pId);
		}
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;

		public ProductDefinition(string pId, ProductType pType)
		{
			id = pId;
			type = pType;
		}
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool hasReceipt;

		public Product(ProductDefinition pDefinition)
		{
			definition = pDefinition;
		}

		public override string ToString()
		{
			return definition.id;
		}
	}

	public class ProductCollection
	{
		public List<Product> all = new List<Product>();

		public Product WithID(string pId)
		{
			return all.FirstOrDefault(pProduct => pProduct.definition.id == pId);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product pProduct)
		{
			purchasedProduct = pProduct;
		}
	}

	public interface IPurchasingModule {}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		public ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule pModule)
		{
			return new ConfigurationBuilder();
		}

		public void AddProduct(string pId, ProductType pType, IDs pIds)
		{
			// The store ids in pIds are dropped; only the product id is kept.
			products.all.Add(new Product(new ProductDefinition(pId, pType)));
		}
	}

	public class StoreController : IStoreController, IExtensionProvider
	{
		public IStoreListener listener;
		public ProductCollection products { get; set; }

		public void InitiatePurchase(string pProductId)
		{
			Debug.Log("Store refuses purchase: " + pProductId);
			// Every purchase fails inside the call; real Unity IAP hands it to the platform store
			// and reports later.
			listener.OnPurchaseFailed(products.WithID(pProductId), PurchaseFailureReason.PurchasingUnavailable);
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener pListener, ConfigurationBuilder pBuilder)
		{
			StoreController lController = new StoreController { listener = pListener, products = pBuilder.products };
			// OnInitialized runs inside Initialize; real Unity IAP calls it only after the store
			// answers.
			pListener.OnInitialized(lController, lController);
		}
	}
}
