/*
 * Holds exchange recipes loaded from the "exchange" resource, plus two slot tables built in code
 * for ten slots: one gives the level that unlocks each slot, the other the food id tied to it.
 * Callers pick a random recipe for a slot and level, optionally avoiding the previous one. They
 * can also query unlock levels, slot food ids and the slot count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class DExchangeTable : DBaseTable
{
	public static Dictionary<string,DExchange> table;
	private static Dictionary<int,int> unlockTable; 
	private static Dictionary<int,int> foodTable; 

	static DExchangeTable() 
	{
		unlockTable = new Dictionary<int, int> ();
		unlockTable.Add (1, 1);
		unlockTable.Add (2, 1);
		unlockTable.Add (3, 2);
		unlockTable.Add (4, 2);
		unlockTable.Add (5, 3);
		unlockTable.Add (6, 4);
		unlockTable.Add (7, 5);
		unlockTable.Add (8, 6);
		unlockTable.Add (9, 7);
		unlockTable.Add (10, 8);

		foodTable = new Dictionary<int, int> ();
		foodTable.Add (1, 6);
		foodTable.Add (2, 7);
		foodTable.Add (3, 8);
		foodTable.Add (4, 9);
		foodTable.Add (5, 10);
		foodTable.Add (6, 11);
		foodTable.Add (7, 12);
		foodTable.Add (8, 13);
		foodTable.Add (9, 14);
		foodTable.Add (10, 15);

		DBaseTable.DATA_FULL_PATH = "exchange";

		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DExchange>> (data.text);
	}

	/// <summary>
	/// At least one recipe must match both slot and level; with none, Random.Range(0, 0) returns 0
	/// and ElementAt throws.
	/// </summary>
	public static DExchange GetExchange (int slot, int level)
	{
		var results = table.Where (r => r.Value.slot == slot && r.Value.level == level);
		int indexRandom = UnityEngine.Random.Range (0, results.Count ());
		return results.ElementAt (indexRandom).Value;
	}

	/// <summary>
	/// Draws again until the pick differs from prevId. When fewer than two recipes match, the first
	/// pick is accepted, so a lone match cannot loop forever.
	/// </summary>
	public static DExchange GetExchange (int slot, int level, int prevId)
	{
		DExchange exchange = null;
		var results = table.Where (r => r.Value.slot == slot && r.Value.level == level);
		bool gotNewOne = false;
		while(!gotNewOne){
			int indexRandom = UnityEngine.Random.Range (0, results.Count ());
			exchange = results.ElementAt (indexRandom).Value;
			
			if(exchange.id != prevId || results.Count () < 2)
			{
				gotNewOne = true;
			}
		}
		return exchange;
	}

	/// <summary>
	/// Unlike the other lookups, this indexer throws on an unknown id instead of returning null.
	/// </summary>
	public static DExchange GetExchangeById(int id)
	{
		return table [id.ToString ()];
	}

	public static int GetLevelToUnlock (int slot)
	{
		return unlockTable [slot];
	}

	public static int GetFoodId (int slot)
	{
		return foodTable [slot];
	}

	public static int GetSlotQuantity()
	{
		return unlockTable.Count;
	}

	/// <summary>
	/// Returns the highest unlock level across all slots, which is 8 for the table filled above; it
	/// starts from 0.
	/// </summary>
	public static int GetMaxLevel()
	{
		int maxLevel = 0;
		foreach (var kv in unlockTable) {
			if(kv.Value > maxLevel)
				maxLevel = kv.Value;
		}

		return maxLevel;
	}
}

public class DExchange
{
	public int id;
	public List<int> require_food_list;
	public List<int> require_food_list_quantity;
	public int get_food_id;
	public int get_food_quantity;
	public int slot;
	public int level;
	public int require_ticket;
}
