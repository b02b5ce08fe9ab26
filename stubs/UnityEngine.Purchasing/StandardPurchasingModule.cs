// Stand-in for Unity IAP's StandardPurchasingModule (Unity IAP is not here): the store the
// products are bought from. Every purchase is declined unless a test's own code has called
// NextPurchasePays first; no setting can make a purchase pay.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public string publicKey;

			public void SetPublicKey(string key)
			{
				publicKey = key;
			}
		}

		static StandardPurchasingModule instance;
		static string nextTransactionID;

		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		public static StandardPurchasingModule Instance()
		{
			if (instance == null) instance = new StandardPurchasingModule();
			return instance;
		}

		// Test hook: the next purchase of a listed product pays, with this transaction id.
		public static void NextPurchasePays(string transactionID)
		{
			nextTransactionID = transactionID;
		}

		internal static bool TakePayment(out string transactionID)
		{
			transactionID = nextTransactionID;
			nextTransactionID = null;
			return transactionID != null;
		}

		internal T Configure<T>() where T : IStoreConfiguration
		{
			if (googlePlay is T) return (T)(IStoreConfiguration)googlePlay;
			throw new System.NotSupportedException(typeof(T).Name + " is not configurable here");
		}
	}
}
