/*
 * Loads treasure entries from the "treasure" resource and returns one by id, or every entry for a
 * given processor level.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class DTreasure
{
	public int processor_level;
	public int item_id;
	public int quantity;
	public int rate;
}

public class DTreasureTable : DBaseTable
{
	public static Dictionary<string, DTreasure> table;
	
	static DTreasureTable() 
	{
		DBaseTable.DATA_FULL_PATH = "treasure";
		
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DTreasure>> (data.text);
	}
	
	public static DTreasure GetTreasure(int treasureId)
	{
		string key = treasureId.ToString ();
		if (table.ContainsKey (key)) {
			return table[key];
		}
		
		return null;
	}

	/// <summary>
	/// Filters on processor_level with LINQ and copies the matches into a new list, which is empty
	/// if no entry has that level.
	/// </summary>
	public static List<DTreasure> GetTreasures(int level)
	{
		var results = table.Where(r => r.Value.processor_level == level);
		List<DTreasure> treasures = new List<DTreasure> ();
		foreach (var item in results) {
			treasures.Add(item.Value);

		}
		return treasures;
	}
}
