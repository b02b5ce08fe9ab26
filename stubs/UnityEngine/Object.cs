// Stand-in for UnityEngine.Object (Unity engine is not here): names, Unity's null rule, Destroy,
// Instantiate, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Uses the short type name, so a GameObject named Cube prints as "Cube (GameObject)",
		/// where Unity prints the full name "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destroy is carried out at the end of the current frame (or t game seconds later).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Scene.timedDestroys.Add(new KeyValuePair<double, Object>(Time.now + t, obj));
			else if (!Scene.pendingDestroys.Contains(obj)) Scene.pendingDestroys.Add(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// Clones a GameObject with its children and components (fields copied, references inside the
		// copied hierarchy pointing at their copies); the clone is a live scene object.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component comes back as the same
			// instance rather than a copy, while Unity's Instantiate clones any Object.
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.name = src.name + "(Clone)";
			CopyFields(map);
			if (src.activeSelf) clone.SetActive(true);
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, parent == null ? (Transform)null : parent);
			if (parent == null) dst.activeSelfValue = false; else dst.activeSelfValue = src.activeSelf;
			dst.layer = src.layer;
			dst.isPlaceholder = src.isPlaceholder;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = dst.AddComponentInternal(c.GetType(), false, 0);
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				// Copies every instance field, including private fields and fields of types Unity
				// does not serialize, while Unity copies only serialized fields. Reference values
				// other than Objects, arrays and List<T> are shared with the original, not
				// deep-copied.
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IEnumerator).IsAssignableFrom(f.FieldType)) continue;
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					}
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			return v;
		}

		// Scene objects only (never Resources assets); by default only objects active in the
		// hierarchy, as Unity; includeInactive also returns those on inactive objects.
		public static Object FindObjectOfType(Type type, bool includeInactive)
		{
			foreach (Object o in Scene.AllObjects(type, includeInactive)) return o;
			return null;
		}
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
	}
}
