// Stand-in for Unity IAP's IDs, GooglePlay and MacAppStore (Unity IAP is not here): a product's id
// in each store, keyed by store name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return byStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class MacAppStore
	{
		public const string Name = "MacAppStore";
	}
}
