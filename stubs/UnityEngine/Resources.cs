// Stand-in for UnityEngine.Resources (engine not available here): text assets from <app dir>/Resources, blank art, no prefabs.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv" };
		static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg" };
		static readonly string[] AudioExt = { ".wav", ".mp3", ".ogg" };

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FindFile(string path, string[] exts)
		{
			foreach (string ext in exts)
			{
				string f = Path.Combine(Root, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }

		// A text file gives a TextAsset. Art and sound are not in this build: a Texture2D or AudioClip request gives a blank one
		// (an untyped load under a "Sound"/"Audio" folder counts as an AudioClip request). Anything else missing gives null (no prefabs).
		public static Object Load(string path, Type systemTypeInstance)
		{
			string assetName = Path.GetFileName(path);
			Type want = systemTypeInstance;
			if (want == null || want.IsAssignableFrom(typeof(TextAsset)))
			{
				string text = FindFile(path, TextExt);
				if (text != null) return new TextAsset(File.ReadAllText(text)) { name = assetName };
			}
			if (want == null)
			{
				if (FindFile(path, ImageExt) != null) want = typeof(Texture2D);
				else if (FindFile(path, AudioExt) != null || path.Split('/').Any(p => p.Equals("Sound", StringComparison.OrdinalIgnoreCase) || p.Equals("Audio", StringComparison.OrdinalIgnoreCase)))
					want = typeof(AudioClip);
			}
			if (want == typeof(Texture2D) || want == typeof(Texture)) return new Texture2D(2, 2) { name = assetName };
			if (want == typeof(AudioClip)) return new AudioClip { name = assetName };
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
