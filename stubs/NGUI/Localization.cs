// Stand-in for NGUI 2.x Localization (NGUI not available here): 'key = value' text files read through Resources.
using System.Collections.Generic;
using UnityEngine;

// One per scene (made on demand). currentLanguage = "X" loads Resources.Load("X") as TextAsset; Get(key)
// answers from it, or the key itself when the language does not hold it (or nothing is loaded).
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	// Language loaded on first use when none was set (as set in the scene's inspector).
	public string startingLanguage;

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null) mInstance = new GameObject("_Localization").AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { LoadStarting(); return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mDictionary.Clear();
			mLanguage = value;
			if (string.IsNullOrEmpty(value)) return;
			TextAsset asset = Resources.Load(value) as TextAsset;
			if (asset == null) { Debug.LogWarning("Localization: language file not found: " + value); return; }
			Read(asset.text);
		}
	}

	void LoadStarting()
	{
		if (string.IsNullOrEmpty(mLanguage) && !string.IsNullOrEmpty(startingLanguage)) currentLanguage = startingLanguage;
	}

	// Lines "key = value"; blank lines and lines starting with "//" are skipped; "\n" in a value is a line break.
	void Read(string text)
	{
		foreach (string raw in text.TrimStart((char)0xFEFF).Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			if (key.Length > 0) mDictionary[key] = val;
		}
	}

	public string Get(string key)
	{
		LoadStarting();
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
