// Part of the stand-in for the Unity engine: saved preferences, kept in a JSON file next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		internal static Store data;

		/// Read from the file on first use.
		static Store D
		{
			get
			{
				if (data == null) data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return data;
			}
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(D)); }

		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			Drop(key);
			d[key] = value;
			// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		static T Get<T>(Dictionary<string, T> d, string key, T def)
		{
			T v;
			return d.TryGetValue(key, out v) ? v : def;
		}

		public static void SetInt(string key, int value) { Set(D.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(D.floats, key, value); }
		public static void SetString(string key, string value) { Set(D.strings, key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(D.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(D.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(D.strings, key, defaultValue); }
		public static bool HasKey(string key) { return D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key); }

		static bool Drop(string key) { return D.ints.Remove(key) | D.floats.Remove(key) | D.strings.Remove(key); }
		public static void DeleteKey(string key) { if (Drop(key)) Save(); }

		public static void DeleteAll() { data = new Store(); Save(); }
	}
}
