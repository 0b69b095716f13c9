// Stand-in for UnityEngine.PlayerPrefs (engine not available here): kept in PlayerPrefs.json under FrameRunner.DataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		static string FilePath { get { return Path.Combine(FrameRunner.DataPath, "PlayerPrefs.json"); } }

		// Reads the file the first time, and again whenever FrameRunner.DataPath changes.
		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_Values != null && s_LoadedFrom == path) return s_Values;
				s_Values = new Dictionary<string, object>();
				s_LoadedFrom = path;
				if (File.Exists(path))
				{
					var raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
					foreach (var kv in raw)
					{
						string type = kv.Value[0], v = kv.Value[1];
						if (type == "i") s_Values[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (type == "f") s_Values[kv.Key] = float.Parse(v, CultureInfo.InvariantCulture);
						else s_Values[kv.Key] = v;
					}
				}
				return s_Values;
			}
		}

		static void Write()
		{
			var raw = new Dictionary<string, string[]>();
			foreach (var kv in Values)
			{
				if (kv.Value is int i) raw[kv.Key] = new[] { "i", i.ToString(CultureInfo.InvariantCulture) };
				else if (kv.Value is float f) raw[kv.Key] = new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) };
				else raw[kv.Key] = new[] { "s", (string)kv.Value };
			}
			Directory.CreateDirectory(FrameRunner.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(raw));
		}

		/// <summary>
		/// In this stub every Set, DeleteKey and DeleteAll rewrites the file at once; Unity keeps
		/// changes in memory until Save or application quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Write(); }
		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		public static void DeleteAll() { Values.Clear(); Write(); }
		public static void Save() { Write(); }
	}
}
