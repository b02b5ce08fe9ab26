// Stand-in for UnityEngine.Transform (Unity engine is not here): parent and children, Find by
// relative path, foreach over children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Re-parenting keeps the local values (it does not keep the world position).
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (ReferenceEquals(value, parentTransform)) return;
				for (Transform p = value; p != null; p = p.parentTransform)
					if (ReferenceEquals(p, this)) { Debug.LogError("Transform.parent: cannot parent " + name + " under itself"); return; }
				GameObject g = gameObject;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this); else Scene.roots.Remove(g);
				// Unity's parent setter instead changes the local position, rotation and scale so
				// that the world ones stay the same.
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				else { g.asset = false; Scene.roots.Add(g); }
				Scene.Refresh(g);
			}
		}

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Iterates over a copy, so children may be destroyed or moved while enumerating.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A relative path with "/" between names; on a placeholder a missing child is made.
		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (string seg in n.Split('/'))
			{
				if (seg.Length == 0) continue;
				Transform next = cur.FindChild(seg);
				if (next == null)
				{
					if (!cur.go.isPlaceholder) return null;
					next = Scene.ChildOrPlaceholder(cur, seg).transform;
				}
				cur = next;
			}
			return cur;
		}

		internal Transform FindChild(string childName)
		{
			foreach (Transform c in children)
				if (c.go.name == childName && !c.destroyed) return c;
			return null;
		}

		/// <summary>
		/// Internal here, though Unity makes TransformPoint public, so code outside these stubs
		/// cannot call it.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			Vector3 s = localScale;
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
