// Stand-in for Unity IAP's Product, ProductDefinition and ProductType (Unity IAP is not here).
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public class ProductDefinition
	{
		public readonly string id;
		public readonly ProductType type;

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	// A product as a purchase left it: transactionID is null when nothing was paid.
	public class Product
	{
		public readonly ProductDefinition definition;
		public readonly string transactionID;

		public Product(ProductDefinition definition, string transactionID)
		{
			this.definition = definition;
			this.transactionID = transactionID;
		}
	}
}
