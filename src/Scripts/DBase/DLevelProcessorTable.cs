/*
 * Loads per-level processor data from the "levelprocessor" resource and returns the entry for a
 * given processor and level, or null.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DLevelProcessor
{
	public int processor_id;
	public int level;
	public string description;
	public int price_buy_gold;
	public int quantity_add;
	public int process_time_percent;
}

public class DLevelProcessorTable : DBaseTable
{
	public static Dictionary<string, DLevelProcessor> table;

	static DLevelProcessorTable() 
	{
		DBaseTable.DATA_FULL_PATH = "levelprocessor";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DLevelProcessor>> (data.text);
	}

	public static DLevelProcessor GetLevelProcessor (int processorId, int level)
	{
		// The key is the processor id followed by the level, so processor 3 at level 2 is looked
		// up as "32".
		string key = processorId.ToString () + level.ToString ();

		if (table.ContainsKey (key)) {
			return table [key];
		}
		return null;
	}
}
