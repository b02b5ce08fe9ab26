// Stand-in for Unity IAP's ConfigurationBuilder (Unity IAP is not here): the products to sell and
// the store's settings.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ConfigurationBuilder
	{
		public readonly StandardPurchasingModule module;
		public readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder(StandardPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			StandardPurchasingModule module = first as StandardPurchasingModule;
			if (module == null)
			{
				foreach (IPurchasingModule m in rest)
					if (m is StandardPurchasingModule) { module = (StandardPurchasingModule)m; break; }
			}
			return new ConfigurationBuilder(module ?? StandardPurchasingModule.Instance());
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return module.Configure<T>();
		}

		/// <summary>
		/// The storeIDs argument is ignored in this stub, unlike Unity IAP, which keeps each
		/// product's per-store ids.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}
}
