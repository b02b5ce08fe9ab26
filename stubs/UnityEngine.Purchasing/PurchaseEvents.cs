// Stand-in for Unity IAP's purchase results and reasons (Unity IAP is not here).
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		ProductUnavailable
	}
}
