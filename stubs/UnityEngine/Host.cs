// Part of the stand-in for the Unity engine: the player's side (object lists, messages, frame loop, scenes) that the host drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingLevel;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static double fixedAcc;
		static Collider pressed;

		public static bool QuitRequested;

		#region Host API
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		public static Sprite BlankSprite(string name) { return new Sprite { name = name }; }

		/// An asset root: it and everything parented under it get no messages and are not found.
		public static GameObject CreatePrefab(string name)
		{
			var g = new GameObject(name);
			g.asset = true;
			return g;
		}

		public static void LoadFirstScene(string name)
		{
			Application.loadedLevelName = name;
			scenes[name]();
		}

		/// Live roots of the scene, active or not (not assets, not destroyed).
		public static IEnumerable<GameObject> SceneObjects
		{
			get { return objects.FindAll(g => g.transform.parent == null && !g.asset && !g.destroyed); }
		}

		public static void SetMouse(float x, float y, bool held) { Input.mouse = new Vector3(x, y, 0); Input.held = held; }
		public static void SetKey(string name, bool held) { if (held) Input.keys.Add(name); else Input.keys.Remove(name); }

		/// One frame of 1/60 s.
		public static void Frame()
		{
			Each(null);
			for (fixedAcc += Time.frameDelta; fixedAcc >= Time.fixedDeltaTime - 1e-7; fixedAcc -= Time.fixedDeltaTime)
			{
				Time.inFixed = true;
				Each("FixedUpdate");
				Time.inFixed = false;
				Physics.StepTriggers();
			}
			Mouse();
			Each("Update");
			Each("LateUpdate");
			EndOfFrame();
			Time.time += Time.frameDelta;
			Input.wasHeld = Input.held;
			Input.prevKeys = new HashSet<string>(Input.keys);
		}

		/// Drops every object (scene objects as at a level load), scene, resource and input; time starts again. PlayerPrefs is read again from its file.
		public static void Reset()
		{
			foreach (GameObject g in SceneObjects) Kill(g);
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			objects.Clear(); comps.Clear(); doomed.Clear(); scenes.Clear(); resources.Clear();
			pendingLevel = null; pressed = null; fixedAcc = 0; QuitRequested = false;
			Time.time = 0; Time.fixedDeltaTime = 0.02f;
			Input.mouse = Vector3.zero; Input.held = Input.wasHeld = false;
			Input.keys.Clear(); Input.prevKeys.Clear();
			Application.loadedLevelName = ""; Application.targetFrameRate = -1;
			PlayerPrefs.data = null;
		}
		#endregion

		#region Engine side
		internal static List<T> Live<T>() where T : Component
		{
			var r = new List<T>();
			foreach (Component c in comps) if (c is T && !c.destroyed && c.gameObject.live) r.Add((T)c);
			return r;
		}

		static List<GameObject> Tree(GameObject g, List<GameObject> r)
		{
			r.Add(g);
			foreach (Transform c in g.transform.children) Tree(c.gameObject, r);
			return r;
		}

		/// Brings Awake/OnEnable/OnDisable of every behaviour in the tree up to date.
		internal static void Sync(GameObject g)
		{
			foreach (GameObject o in Tree(g, new List<GameObject>()))
				foreach (Component c in o.comps.ToArray()) if (c is Behaviour) ((Behaviour)c).Sync();
		}

		/// Calls a script's message by name (private or inherited too); a throw is logged, as Unity does.
		internal static void Send(Component c, string name, object arg)
		{
			string key = c.GetType().FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		/// Start where pending, then the message (none: Start only) to every enabled script on a live object.
		static void Each(string message)
		{
			foreach (Component c in comps.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b == null || !b.on) continue;
				if (!b.started) { b.started = true; Send(b, "Start", null); }
				if (message != null && b.on) Send(b, message, null);
			}
		}

		static Collider Pick()
		{
			Camera cam = Camera.main;
			return cam == null ? null : Physics.Pick(new Ray(cam.ScreenToWorldPoint(Input.mouse), cam.transform.forward));
		}

		static void Mouse()
		{
			if (Input.GetMouseButtonDown(0))
			{
				pressed = Pick();
				if (pressed != null) pressed.gameObject.SendToBehaviours("OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				Collider p = pressed;
				pressed = null;
				p.gameObject.SendToBehaviours("OnMouseUp", null);
				if (p && Pick() == p) p.gameObject.SendToBehaviours("OnMouseUpAsButton", null);
			}
		}

		static void EndOfFrame()
		{
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) Kill(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject g in SceneObjects) if (!g.kept) Kill(g);
				Application.loadedLevelName = level;
				scenes[level]();
			}
		}

		/// OnDisable, then OnDestroy (if it woke), then gone; a game object takes its children along.
		static void Kill(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g == null)
			{
				var c = o as Component;
				if (c != null) { Bye(c); c.gameObject.comps.Remove(c); comps.Remove(c); }
				o.destroyed = true;
				return;
			}
			List<GameObject> tree = Tree(g, new List<GameObject>());
			foreach (GameObject x in tree) foreach (Component c in x.comps.ToArray()) { Bye(c); c.destroyed = true; }
			foreach (GameObject x in tree) x.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.RemoveAll(x => x.destroyed);
			comps.RemoveAll(x => x.destroyed);
		}

		static void Bye(Component c)
		{
			var b = c as Behaviour;
			if (b == null || !(c is MonoBehaviour)) return;
			if (b.on) { b.on = false; Send(b, "OnDisable", null); }
			if (b.awoken) Send(b, "OnDestroy", null);
		}
		#endregion
	}
}
