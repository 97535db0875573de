// Part of the stand-in for the Unity engine: the application, system info, resources and the log.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage { English }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		static bool Known(string name)
		{
			if (Host.scenes.ContainsKey(name)) return true;
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		/// At the end of the frame: every scene object not kept goes, then the scene is built.
		public static void LoadLevel(string name) { if (Known(name)) Host.pendingLevel = name; }
		public static void LoadLevelAdditive(string name) { if (Known(name)) Host.scenes[name](); }

		public static void Quit()
		{
			foreach (MonoBehaviour b in Host.Live<MonoBehaviour>()) Host.Send(b, "OnApplicationQuit", null);
			Host.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// A registered asset, else a TextAsset from the Resources folder beside the program, else null.
		public static Object Load(string path)
		{
			Object o;
			if (Host.resources.TryGetValue(path, out o)) return o;
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
			{
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
