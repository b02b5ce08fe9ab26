// Stand-in for UnityEngine's Camera, Collider, BoxCollider, Physics and RaycastHit (Unity engine is
// not here): an orthographic camera and box colliders, with rays cast against their bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public struct RaycastHit
	{
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		// Every collider on an active object whose bounds the ray meets, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Scene.AllObjects(typeof(Collider), false))
			{
				var c = (Collider)o;
				float d;
				if (Intersect(ray, c.bounds, out d)) hits.Add(new RaycastHit { collider = c, distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static bool Intersect(Ray ray, Bounds b, out float dist)
		{
			double tmin = 0, tmax = double.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			Vector3 lo3 = b.min, hi3 = b.max;
			float[] lo = { lo3.x, lo3.y, lo3.z }, hi = { hi3.x, hi3.y, hi3.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) { dist = 0; return false; } continue; }
				double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			dist = (float)tmin;
			return tmin <= tmax;
		}
	}

	// Orthographic, looking along +z, orthographicSize world units from the centre to the top of
	// the screen (1, as an NGUI user-interface camera).
	public class Camera : Behaviour
	{
		internal float orthographicSize = 1f;

		// The first enabled camera on an active object (there are no tags here).
		public static Camera main
		{
			get
			{
				foreach (Object o in Scene.AllObjects(typeof(Camera), false))
					if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 pos)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (pos.x - Screen.width * 0.5f) * unit, p.y + (pos.y - Screen.height * 0.5f) * unit, p.z + pos.z);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
			return new Ray(p, transform.rotation * Vector3.forward);
		}
	}
}
