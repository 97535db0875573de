// Part of the stand-in for the Unity engine: the base object, its null semantics, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// Removes the object at the end of the frame (a component is taken off its object).
		public static void Destroy(Object o) { if (!Host.doomed.Contains(o)) Host.doomed.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			// Unity keeps only a root object, or a component on one, and warns otherwise; this
			// stub marks the root of whatever it is given, so passing a child keeps the child's
			// whole hierarchy through a level load.
			g.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type t)
		{
			foreach (Component c in Host.comps) if (t.IsInstanceOfType(c) && c.gameObject.live) return c;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			Transform t = (original as GameObject ?? ((Component)original).gameObject).transform;
			return Clone(original, t.position, t.rotation);
		}

		/// A copy of the whole hierarchy; references inside it point at the copies; Awake/OnEnable after the fields.
		static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.transform.localScale = src.transform.localScale;
			copy.name = src.name + "(Clone)";
			foreach (var p in map)
				if (!(p.Key is Transform) && p.Key is Component) CopyFields(p.Key, p.Value, map);
			Host.Sync(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, activeSelf = s.activeSelf };
			map[s] = g;
			Transform st = s.transform, t = g.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in s.comps)
				if (!(c is Transform))
				{
					var n = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
					if (c is Behaviour) ((Behaviour)n).en = ((Behaviour)c).en;
					map[c] = n;
				}
			foreach (Transform ch in st.children.ToArray()) CopyTree(ch.gameObject, t, map);
			return g;
		}

		static readonly Type[] bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		/// Public and [SerializeField] fields of the scripts (every field of the engine's own types).
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); Array.IndexOf(bases, t) < 0; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !engine && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					object v;
					if (CopyValue(f.GetValue(from), map, out v)) f.SetValue(to, v);
				}
				if (t == typeof(object)) break;
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, out object r)
		{
			r = v;
			// A null reference stays null in the copy, whereas Unity fills null arrays, lists and
			// [Serializable] class fields with new empty ones when it copies an object.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object m;
			if (v is Object) { if (map.TryGetValue(v, out m)) r = m; return true; }
			Type t = v.GetType();
			if (v is Array)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, out m)) n.SetValue(m, i);
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { CopyValue(e, map, out m); l.Add(m); }
				r = l;
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate || t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			r = Activator.CreateInstance(t, true);
			CopyFields(v, r, map);
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
