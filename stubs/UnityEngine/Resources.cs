// Stand-in for UnityEngine.Resources (Unity engine is not here): there are no assets, so a path
// loads a blank placeholder GameObject named after its last segment (the same one for the same
// path). It is not in the scene; Object.Instantiate makes a live copy.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out GameObject g) && !g.destroyed) return g;
			g = new GameObject(path.Substring(path.LastIndexOf('/') + 1), null, true);
			g.isPlaceholder = true;
			cache[path] = g;
			return g;
		}
	}
}
