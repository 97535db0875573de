// Part of the stand-in for the Unity engine: input as the host sets it, time and the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	/// Mouse button 0 and keys; Down/Up come from the change since the last frame.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held, wasHeld;
		internal static HashSet<string> keys = new HashSet<string>(), prevKeys = new HashSet<string>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

		public static bool GetKeyDown(string name) { return keys.Contains(name) && !prevKeys.Contains(name); }
		public static bool GetKeyUp(string name) { return !keys.Contains(name) && prevKeys.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
		static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }
	}

	public static class Time
	{
		internal const float frameDelta = 1 / 60f;
		internal static bool inFixed;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		/// 1/60 s a frame; the fixed step inside FixedUpdate.
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
	}

	public static class Screen
	{
		public static int width { get { return 2048; } }
		public static int height { get { return 1536; } }
	}
}
