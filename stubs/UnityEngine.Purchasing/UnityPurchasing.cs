// Stand-in for Unity IAP's UnityPurchasing (Unity IAP is not here): initialising lists the
// configured products at once; a purchase of a listed product is declined (PaymentDeclined) unless
// StandardPurchasingModule.NextPurchasePays was called, and then goes to ProcessPurchase with that
// transaction id. An unlisted product fails with ProductUnavailable.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly List<ProductDefinition> products;

			public StoreController(IStoreListener listener, List<ProductDefinition> products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				ProductDefinition def = products.Find(p => p.id == productId);
				if (def == null)
				{
					listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), null), PurchaseFailureReason.ProductUnavailable);
					return;
				}
				string transactionID;
				if (StandardPurchasingModule.TakePayment(out transactionID))
					listener.ProcessPurchase(new PurchaseEventArgs(new Product(def, transactionID)));
				else
					listener.OnPurchaseFailed(new Product(def, null), PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				if (this is T) return (T)(IStoreExtension)this;
				return default(T);
			}

			// No purchase was ever paid on an Apple store here, so nothing is restored.
			public void RestoreTransactions(Action<bool> callback)
			{
				if (callback != null) callback(true);
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StoreController controller = new StoreController(listener, new List<ProductDefinition>(builder.products));
			listener.OnInitialized(controller, controller);
		}
	}
}
