/*
 * Loads per-level field data from the "levelfield" resource, keyed by the field id followed by the
 * level. It serves one entry per field and level plus a cached highest level per field.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DLevelField
{
	public int field_id;
	public int level;
	public string description;
	public int price_buy_gold;
	public List<int> list_material_id;
	public List<int> list_quantity_rate;
	public int total_material;
}

public class DLevelFieldTable : DBaseTable
{
	public static Dictionary<string, DLevelField> table;
	private static Dictionary<int, int> maxLevels;

	static DLevelFieldTable() 
	{
		DBaseTable.DATA_FULL_PATH = "levelfield";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DLevelField>> (data.text);
	}

	public static DLevelField GetLevelField (int fieldId, int level)
	{
		string key = fieldId.ToString () + level.ToString ();
		if (table.ContainsKey (key)) {
			return table [key];
		}
		return null;
	}

	/// <summary>
	/// Scans all keys once per field and caches the result, including -1 when no key belongs to
	/// that field.
	/// </summary>
	public static int MaxLevel (int fieldId)
	{
		if (maxLevels == null) {
			maxLevels = new Dictionary<int, int> ();
		}
		if (maxLevels.ContainsKey (fieldId)) {
			return maxLevels [fieldId];
		}

		int maxLevel = -1;
		foreach (string key in table.Keys) {
			// Reads only the first character as the field id, so this matches single-digit field
			// ids. Key "213" yields field 2 and level 13.
			int fi = int.Parse (key.Substring (0, 1));
			if (fi == fieldId) {
				int le = int.Parse (key.Substring (1, key.Length - 1));
				if (maxLevel < le) {
					maxLevel = le;
				}
			}
		}
		maxLevels.Add (fieldId, maxLevel);
		return maxLevel;
	}

}
