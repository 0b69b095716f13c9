/*
 * Loads warehouse entries from the "warehouse" resource, keyed by level string, and serves them by
 * level along with the highest level present.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DWareHouse
{
	public int level;
	public int price_buy_gold;
	public int price_buy_cash;
}

public class DWareHouseTable : DBaseTable
{
	public static Dictionary<string,DWareHouse> warehouseTable;
	private static int maxLevel = -1;

	static DWareHouseTable() 
	{
		DBaseTable.DATA_FULL_PATH = "warehouse";

		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		warehouseTable = JsonMapper.ToObject<Dictionary<string,DWareHouse>> (data.text);
	}
	public static DWareHouse GetWareHouse(int level)
	{
		if(warehouseTable.ContainsKey(level.ToString())){
			return warehouseTable[level.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Scans the keys once and caches the largest, so keys "1", "2", "5" give 5. An empty table
	/// gives -1, which is also the not-computed marker, so it is rescanned on every call.
	/// </summary>
	public static int MaxLevel()
	{
		if(maxLevel != -1){
			return maxLevel;
		}
		foreach (string key in warehouseTable.Keys) { 
			int i = int.Parse (key);		
			if (maxLevel < i) {
				maxLevel = i;			
			}		
		}
		return maxLevel;
	}
	
}
