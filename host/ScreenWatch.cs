// What is on screen: the text of every visible label and which popups and panels are shown, by
// object path; Changes() tells what changed since the last call.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Host
{
	public class ScreenWatch
	{
		Dictionary<string, string> labels = new Dictionary<string, string>();
		Dictionary<string, bool> panels = new Dictionary<string, bool>();

		public static string PathOf(GameObject g)
		{
			var sb = new StringBuilder();
			for (Transform t = g.transform; t != null; t = t.parent) sb.Insert(0, "/" + t.gameObject.name);
			return sb.ToString();
		}

		// Every scene object, inactive ones too, depth first in scene order.
		public static IEnumerable<GameObject> All()
		{
			var stack = new Stack<Transform>();
			var roots = new List<GameObject>(Player.Roots);
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t == null) continue;
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
			}
		}

		// Popups: the children of "/UI Root/Popup", the "Popup..." objects right under "/UI Root"
		// (the system popup) and every object with a UIPanel.
		static bool IsPanel(GameObject g, string path)
		{
			Transform p = g.transform.parent;
			string parent = p == null ? null : PathOf(p.gameObject);
			if (parent == "/UI Root/Popup" || (parent == "/UI Root" && g.name.StartsWith("Popup") && g.name != "Popup")) return true;
			return Own<UIPanel>(g) != null;
		}

		public List<string> Changes()
		{
			var nowLabels = new Dictionary<string, string>();
			var nowPanels = new Dictionary<string, bool>();
			foreach (GameObject g in All())
			{
				string path = PathOf(g);
				if (IsPanel(g, path)) nowPanels[path] = g.activeInHierarchy;
				if (!g.activeInHierarchy) continue;
				string text = null;
				UILabel label = Own<UILabel>(g);
				if (label != null) text = label.text;
				else { tk2dTextMesh mesh = Own<tk2dTextMesh>(g); if (mesh != null) text = mesh.text; }
				if (text == null) continue;
				string key = path;
				for (int n = 2; nowLabels.ContainsKey(key); n++) key = path + "#" + n;
				nowLabels[key] = text;
			}
			var lines = new List<string>();
			foreach (var p in nowPanels)
			{
				panels.TryGetValue(p.Key, out bool was);
				if (p.Value != was) lines.Add((p.Value ? "shown " : "hidden ") + p.Key);
			}
			foreach (var p in panels)
				if (p.Value && !nowPanels.ContainsKey(p.Key)) lines.Add("hidden " + p.Key);
			foreach (var p in nowLabels)
			{
				if (labels.TryGetValue(p.Key, out string was) && was == p.Value) continue;
				if (was == null && p.Value.Length == 0) continue;
				lines.Add("label " + p.Key + ": \"" + p.Value.Replace("\r", "").Replace("\n", "\\n") + "\"");
			}
			labels = nowLabels;
			panels = nowPanels;
			return lines;
		}

		static T Own<T>(GameObject g) where T : Component
		{
			foreach (T c in g.GetComponentsInChildren<T>(true)) if (c.gameObject == g) return c;
			return null;
		}

		// The text a label or text mesh shows now, by object path; null when there is none.
		public static string TextAt(string path)
		{
			foreach (GameObject g in All())
			{
				if (PathOf(g) != path) continue;
				UILabel label = Own<UILabel>(g);
				if (label != null) return label.text;
				tk2dTextMesh mesh = Own<tk2dTextMesh>(g);
				if (mesh != null) return mesh.text;
			}
			return null;
		}
	}
}
