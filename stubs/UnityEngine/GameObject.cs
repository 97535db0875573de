// Part of the stand-in for the Unity engine: game objects and the components on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool asset, kept;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag is set that
		/// is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Host.objects.Add(this);
			transform = (Transform)Attach(new Transform());
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
		/// In the scene (not an asset, not destroyed) and active: gets messages and is found by queries.
		internal bool live { get { return !destroyed && !transform.root.gameObject.asset && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Host.Sync(this);
			if (!value) Physics.Leave();
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			Host.comps.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = Attach((Component)Activator.CreateInstance(t, true));
			if (c is Behaviour) ((Behaviour)c).Sync();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return comps.Find(t.IsInstanceOfType); }
		public T[] GetComponents<T>() where T : Component { return comps.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// Components of type T on this object and below, active objects only, depth first.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var r = new List<T>();
			Collect(this, r);
			return r.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> r) where T : Component
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps) if (c is T) r.Add((T)c);
			foreach (Transform ch in g.transform.children) Collect(ch.gameObject, r);
		}

		/// Calls the message on every script of this object, disabled ones too.
		internal void SendToBehaviours(string method, object arg)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Send(c, method, arg);
		}

		/// <summary>
		/// A name holding '/' is matched here as a whole name, while Unity reads it as a path down
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Host.objects.Find(g => g.name == name && g.live);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}
}
