// Stand-in for UnityEngine.GameObject (Unity engine is not here): components, active state, layer,
// name, Find by path, and the placeholders that stand in for scene and prefab content.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool asset;              // a Resources asset root: not in the scene
		internal bool dontDestroyOnLoad;
		readonly Transform ownTransform;

		// A placeholder stands in for scene or prefab content that is not here: GetComponent<T>()
		// adds a T when there is none, and Transform.Find makes a missing child. Objects made by
		// Find, Resources.Load, Transform.Find on a placeholder and field filling are placeholders;
		// objects made with new GameObject() are not (their GetComponent returns null as in Unity),
		// unless the host sets this flag.
		public bool isPlaceholder;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		internal GameObject(string name, Transform parent, bool asset = false)
		{
			this.name = name;
			this.asset = asset;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			if (parent != null) { ownTransform.parentTransform = parent; parent.children.Add(ownTransform); }
			else if (!asset) Scene.roots.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue) return false;
				Transform p = ownTransform.parentTransform;
				return p != null ? p.go.activeInHierarchy : !asset;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Scene.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, true, 0); }

		// fill: fill the new component's unset serialized references with placeholders; depth:
		// how deep in a chain of such fillings this component is (filling stops at depth 2).
		internal Component AddComponentInternal(Type type, bool fill, int depth)
		{
			if (type == typeof(Transform)) return ownTransform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: " + type.Name + " is not a concrete component type");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.type != null && FindComponent(rc.type) == null) AddComponentInternal(rc.type, fill, depth);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			c.OnAdded();
			if (fill && depth < 2) FillFields(c, depth);
			if (c is MonoBehaviour mb)
			{
				Scene.behaviours.Add(mb);
				Scene.RefreshBehaviour(mb);
			}
			return c;
		}

		// Public fields of the game's components (not those of the stand-ins' own types) that hold
		// a GameObject, Transform or concrete Component and were left null get a child placeholder
		// named after the field (reused when such a child exists), with that component on it.
		// Arrays and lists stay as they are; the host's scene builder sizes them.
		static void FillFields(Component c, int depth)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				Type ft = f.FieldType;
				bool isGo = ft == typeof(GameObject);
				if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
				if (f.GetValue(c) != null || c.destroyed) continue;
				GameObject child = Scene.ChildOrPlaceholder(c.transform, f.Name);
				if (isGo) f.SetValue(c, child);
				else f.SetValue(c, child.FindComponent(ft) ?? child.AddComponentInternal(ft, true, depth + 1));
			}
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && isPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				c = AddComponent(type);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(this, typeof(T), includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(GameObject g, Type type, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			foreach (Transform child in g.ownTransform.children)
				CollectInChildren(child.go, type, includeInactive, list);
		}

		// A path with a leading "/" starts at a scene root. Inactive objects are found too (no
		// scene asset here could tell them apart); a missing object is made as a placeholder,
		// with placeholders along the path.
		public static GameObject Find(string name) { return Scene.Find(name); }
	}
}
