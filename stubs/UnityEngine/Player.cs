// Stand-in for the Unity player (Unity engine is not here): the scene, the message dispatch and
// the frame loop, driven by the host and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static float FrameStep = 1f / 30f;
		public static string PrefsFile;            // PlayerPrefs file; null = memory only
		public static string DeviceId = "device-1";
		public static SystemLanguage Language = SystemLanguage.English;
		public static int Seed;                    // Random is seeded from this (on first use and in Reset)
		public static Action<int> LevelLoader;     // Application.LoadLevel(n) calls this after destroying the scene
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static bool Quiet;                  // Debug.Log* print nothing when set
		public static List<string> Errors = new List<string>();  // Debug.LogError messages and exceptions caught in messages/coroutines

		public static IEnumerable<GameObject> Roots { get { return Scene.roots.ToArray(); } }

		// Marks the key as pressed during the next frame (Input.GetKeyDown).
		public static void PressKey(KeyCode key) { Input.pending.Add(key); }

		// A finger on the screen at that point (pixels from the bottom left) from the next frame, until Release.
		public static void Touch(Vector2 position) { Input.Hold(position); }
		public static void Release() { Input.released = true; }

		// One frame: level loads due, Start, Update, Invokes due, coroutines, LateUpdate, deferred
		// destroys; then game time advances by FrameStep.
		public static void Frame()
		{
			Input.BeginFrame();
			Coroutines.AdvanceAsync();
			Scene.behaviours.RemoveAll(b => b.destroyed);
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					if (!b.destroyed && b.live && !b.started) { b.started = true; any = true; Messages.Send(b, "Start"); }
				if (!any) break;
			}
			foreach (MonoBehaviour b in Scene.behaviours.ToArray())
				if (!b.destroyed && b.live && b.started) Messages.Send(b, "Update");
			Coroutines.RunInvokes();
			Coroutines.RunDue();
			foreach (MonoBehaviour b in Scene.behaviours.ToArray())
				if (!b.destroyed && b.live && b.started) Messages.Send(b, "LateUpdate");
			Scene.RunDestroys();
			Input.EndFrame();
			Time.frameCount++;
			// Game time moves by the fixed FrameStep each frame, whatever real time the frame
			// took, where Unity's time follows the real duration of each frame.
			Time.now += FrameStep;
		}

		// Runs frames until that much game time has passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// Drops every object (no messages), resets time, reloads PlayerPrefs from PrefsFile,
		// reseeds Random and clears the lists.
		public static void Reset()
		{
			foreach (GameObject g in Scene.roots.ToArray()) Scene.MarkDestroyed(g);
			Scene.roots.Clear();
			Scene.behaviours.Clear();
			Scene.pendingDestroys.Clear();
			Scene.timedDestroys.Clear();
			Resources.cache.Clear();
			Coroutines.Clear();
			Time.now = 0;
			Time.levelLoadTime = 0;
			Time.frameCount = 0;
			PlayerPrefs.Reload();
			Random.Reseed();
			Input.pending.Clear();
			Input.touching = false;
			Input.BeginFrame();
			OpenedUrls = new List<string>();
			Errors = new List<string>();
			QuitRequested = false;
		}
	}

	// Finds and sends the messages: parameterless methods of any access, on the type or its bases.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			cache[(type, name)] = m;
			return m;
		}

		internal static void Send(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return;
			// The return value is dropped, so an IEnumerator Start or Awake, which Unity runs as a
			// coroutine, here only builds the iterator and none of its body runs.
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { Scene.ReportException(e.InnerException ?? e); }
		}
	}

	internal static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();

		internal static void ReportException(Exception e)
		{
			Player.Errors.Add(e.ToString());
			if (!Player.Quiet) Console.Error.WriteLine("Exception: " + e);
		}

		// Sends Awake/OnEnable/OnDisable to the subtree's MonoBehaviours whose state changed.
		internal static void Refresh(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb) RefreshBehaviour(mb);
			foreach (Transform child in g.transform.children.ToArray()) Refresh(child.go);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
				if (mb.destroyed) return;
				active = mb.go.activeInHierarchy;
			}
			bool shouldLive = active && mb.enabledValue;
			if (shouldLive && !mb.live) { mb.live = true; Messages.Send(mb, "OnEnable"); }
			else if (!shouldLive && mb.live) { mb.live = false; Messages.Send(mb, "OnDisable"); }
			if (!active) Coroutines.StopAll(mb);
		}

		internal static GameObject ChildOrPlaceholder(Transform parent, string name)
		{
			Transform t = parent.FindChild(name);
			if (t != null) return t.go;
			GameObject g = new GameObject(name, parent);
			g.isPlaceholder = true;
			return g;
		}

		internal static GameObject Find(string path)
		{
			string[] segs = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segs.Length == 0) return null;
			GameObject found = FindAnchored(segs);
			if (found == null && !path.StartsWith("/"))
				foreach (GameObject g in AllGameObjects(true))
					if (PathEndsWith(g, segs)) { found = g; break; }
			if (found != null) return found;
			GameObject cur = null;
			foreach (GameObject r in roots) if (r.name == segs[0] && !r.destroyed) { cur = r; break; }
			if (cur == null) { cur = new GameObject(segs[0]); cur.isPlaceholder = true; }
			for (int i = 1; i < segs.Length; i++) cur = ChildOrPlaceholder(cur.transform, segs[i]);
			return cur;
		}

		static GameObject FindAnchored(string[] segs)
		{
			foreach (GameObject r in roots)
			{
				if (r.name != segs[0] || r.destroyed) continue;
				Transform t = r.transform;
				for (int i = 1; i < segs.Length && t != null; i++) t = t.FindChild(segs[i]);
				if (t != null) return t.go;
			}
			return null;
		}

		static bool PathEndsWith(GameObject g, string[] segs)
		{
			Transform t = g.transform;
			for (int i = segs.Length - 1; i >= 0; i--, t = t.parentTransform)
				if (t == null || t.go.name != segs[i]) return false;
			return true;
		}

		internal static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
		{
			var stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.destroyed || (!includeInactive && !t.go.activeInHierarchy)) continue;
				yield return t.go;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		internal static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
		{
			foreach (GameObject g in AllGameObjects(includeInactive))
			{
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void RunDestroys()
		{
			foreach (var pair in timedDestroys)
				if (pair.Key <= Time.now + 1e-6) pendingDestroys.Add(pair.Value);
			timedDestroys.RemoveAll(pair => pair.Key <= Time.now + 1e-6);
			for (int guard = 0; guard < 100 && pendingDestroys.Count > 0; guard++)
			{
				Object[] list = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in list) DestroyNow(o, true);
			}
		}

		internal static void DestroyNow(Object o, bool messages)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				if (messages)
				{
					var list = new List<MonoBehaviour>();
					Collect(g, list);
					foreach (MonoBehaviour mb in list)
						if (mb.live && !mb.destroyed) { mb.live = false; Messages.Send(mb, "OnDisable"); }
					foreach (MonoBehaviour mb in list)
						if (mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy");
					if (g.destroyed) return;
				}
				Transform p = g.transform.parentTransform;
				if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
				MarkDestroyed(g);
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && messages)
				{
					if (mb.live) { mb.live = false; Messages.Send(mb, "OnDisable"); }
					if (mb.awoken) Messages.Send(mb, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
				if (c is MonoBehaviour m2) Coroutines.StopAll(m2);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject g, List<MonoBehaviour> list)
		{
			foreach (Component c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform child in g.transform.children) Collect(child.go, list);
		}

		internal static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { mb.live = false; Coroutines.StopAll(mb); }
			}
			foreach (Transform child in g.transform.children.ToArray()) MarkDestroyed(child.go);
		}
	}
}
