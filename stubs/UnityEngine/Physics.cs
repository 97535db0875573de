// Stand-in for the Unity engine's physics: box and sphere colliders, sphere casts, ray picks and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool en = true;
		public bool enabled { get { return en; } set { en = value; if (!value) Physics.Leave(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// Every enabled collider off layer 2 that a sphere swept along direction touches within maxDistance.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity)
		{
			var hits = new List<RaycastHit>();
			RaycastHit h;
			foreach (Collider c in Host.Live<Collider>())
				if (c.enabled && c.gameObject.layer != 2 && Cast(c, origin, direction.normalized, radius, maxDistance, out h))
					hits.Add(h);
			return hits.ToArray();
		}

		/// The nearest enabled collider on the ray, or null; like mouse events, it skips layer 2 (Ignore Raycast).
		internal static Collider Pick(Ray ray)
		{
			Collider best = null;
			float bestD = Mathf.Infinity;
			RaycastHit h;
			foreach (Collider c in Host.Live<Collider>())
				if (c.enabled && c.gameObject.layer != 2 && Cast(c, ray.origin, ray.direction, 0, Mathf.Infinity, out h) && h.distance < bestD) { best = c; bestD = h.distance; }
			return best;
		}

		static bool Cast(Collider col, Vector3 o, Vector3 d, float r, float max, out RaycastHit hit)
		{
			// A collider already touching the start gives distance 0 and a normal against the
			// sweep, as in Unity, but here the point is the cast origin, where Unity returns the
			// zero vector.
			hit = new RaycastHit { collider = col, point = o, normal = -d };
			Transform t = col.transform;
			var box = col as BoxCollider;
			if (box != null)
			{
				Vector3 c = t.TransformPoint(box.center), h = HalfSize(box);
				Quaternion inv = Quaternion.Inverse(t.rotation);
				Vector3 lo = inv * (o - c), ld = inv * d;
				float tmin = -Mathf.Infinity, tmax = Mathf.Infinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					// The box is grown by the radius along each axis, giving square corners
					// instead of rounded ones, so a sweep can hit near edges and corners where
					// Unity's true sphere would pass by.
					float oi = Get(lo, i), di = Get(ld, i), H = Get(h, i) + r;
					if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > H) return false; continue; }
					float t1 = (-H - oi) / di, t2 = (H - oi) / di;
					if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); axis = i; }
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin > tmax || tmax < 0) return false;
				if (tmin <= 0) return true;
				if (tmin > max) return false;
				Vector3 at = lo + ld * tmin, n = Vector3.zero;
				Set(ref n, axis, -Math.Sign(Get(ld, axis)));
				Vector3 p = new Vector3(Mathf.Clamp(at.x, -h.x, h.x), Mathf.Clamp(at.y, -h.y, h.y), Mathf.Clamp(at.z, -h.z, h.z));
				hit.distance = tmin;
				hit.point = c + t.rotation * p;
				hit.normal = t.rotation * n;
				return true;
			}
			var sph = (SphereCollider)col;
			Vector3 sc = t.TransformPoint(sph.center), m = o - sc;
			float sr = Radius(sph), R = sr + r, b = Vector3.Dot(m, d), cc = m.sqrMagnitude - R * R;
			if (cc <= 0) return true;
			float disc = b * b - cc;
			if (b > 0 || disc < 0) return false;
			float dist = -b - Mathf.Sqrt(disc);
			if (dist > max) return false;
			Vector3 nrm = (o + d * dist - sc).normalized;
			hit.distance = dist;
			hit.normal = nrm;
			hit.point = sc + nrm * sr;
			return true;
		}

		static Vector3 HalfSize(BoxCollider b)
		{
			Vector3 s = b.transform.lossyScale;
			return new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)) / 2;
		}

		static float Radius(SphereCollider s)
		{
			Vector3 l = s.transform.lossyScale;
			return s.radius * Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z)));
		}

		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }

		static List<Collider[]> pairs = new List<Collider[]>();

		/// Trigger messages for one physics step: each sphere against every collider outside its own hierarchy.
		internal static void StepTriggers()
		{
			// Unlike Unity, no isTrigger flag or Rigidbody is needed: every overlapping pair that
			// has a sphere in it gets messages, and two boxes never do.
			List<Collider> live = Host.Live<Collider>().FindAll(c => c.enabled);
			var now = new List<Collider[]>();
			for (int i = 0; i < live.Count; i++)
			{
				var s = live[i] as SphereCollider;
				if (s == null) continue;
				for (int j = 0; j < live.Count; j++)
				{
					Collider c = live[j];
					if (i == j || (c is SphereCollider && j < i) || ReferenceEquals(s.transform.root, c.transform.root)) continue;
					if (Overlap(s, c)) now.Add(new Collider[] { s, c });
				}
			}
			List<Collider[]> old = pairs;
			pairs = now;
			foreach (Collider[] p in now.ToArray())
				Send(p, Find(old, p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (Collider[] p in old)
				if (!Find(now, p) && live.Exists(c => ReferenceEquals(c, p[0])) && live.Exists(c => ReferenceEquals(c, p[1])))
					Send(p, "OnTriggerExit");
		}

		/// A collider switched off, or on an object made inactive, leaves its pairs at once (no OnTriggerExit), so it enters again.
		internal static void Leave() { pairs.RemoveAll(p => !p[0].enabled || !p[1].enabled || !p[0].gameObject.live || !p[1].gameObject.live); }

		static bool Find(List<Collider[]> l, Collider[] p) { return l.Exists(q => ReferenceEquals(q[0], p[0]) && ReferenceEquals(q[1], p[1])); }

		static void Send(Collider[] p, string msg)
		{
			p[0].gameObject.SendToBehaviours(msg, p[1]);
			p[1].gameObject.SendToBehaviours(msg, p[0]);
		}

		static bool Overlap(SphereCollider s, Collider c)
		{
			Vector3 sc = s.transform.TransformPoint(s.center);
			float r = Radius(s);
			var o = c as SphereCollider;
			if (o != null) { float R = r + Radius(o); return (sc - o.transform.TransformPoint(o.center)).sqrMagnitude < R * R; }
			var b = (BoxCollider)c;
			Vector3 h = HalfSize(b), l = Quaternion.Inverse(b.transform.rotation) * (sc - b.transform.TransformPoint(b.center));
			Vector3 q = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
			return (l - q).sqrMagnitude < r * r;
		}
	}
}
