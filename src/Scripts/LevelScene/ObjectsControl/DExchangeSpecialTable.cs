/*
 * Loads special exchange entries from a JSON resource into a static dictionary keyed by id
 * strings, then serves random picks by level, lookups by id and the highest level. The save type
 * copies an entry's fields and adds a start time and a done flag for tracking an exchange once it
 * has started.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class DExchangeSpecialSave : DExchangeSpecial
{
	public DateTime startTime;
	public bool done;

	public DExchangeSpecialSave(){}
	public DExchangeSpecialSave(DExchangeSpecial exchangeSpecial, DateTime time){
		this.id = exchangeSpecial.id;
		this.require_food_list = exchangeSpecial.require_food_list;
		this.require_food_list_quantity = exchangeSpecial.require_food_list_quantity;
		this.get_food_id = exchangeSpecial.get_food_id;
		this.get_food_quantity = exchangeSpecial.get_food_quantity;
		this.level = exchangeSpecial.level;
		this.require_ticket = exchangeSpecial.require_ticket;
		this.limit_time = exchangeSpecial.limit_time;
		this.startTime = time;
	}
}

public class DExchangeSpecial : DExchange
{
	public float limit_time;
}

public class DExchangeSpecialTable : DBaseTable
{
	public static Dictionary<string, DExchangeSpecial> table;
	/// <summary>
	/// Runs once before the table is first used; it also overwrites the static DATA_FULL_PATH
	/// shared through DBaseTable.
	/// </summary>
	static DExchangeSpecialTable() 
	{
		DBaseTable.DATA_FULL_PATH = "specialexchange";

		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DExchangeSpecial>> (data.text);
	}

	public static DExchangeSpecial GetExchange (int level)
	{
		var results = table.Where (r => r.Value.level == level);
		if(results.Count () == 0)
			return null;

		int indexRandom = UnityEngine.Random.Range (0, results.Count ());
		return results.ElementAt (indexRandom).Value;
	}

	public static DExchangeSpecial GetExchange (int level, int prevId)
	{
		DExchangeSpecial exchange = null;
		var results = table.Where (r => r.Value.level == level);
		if(results.Count () == 0)
			return null;

		bool gotNewOne = false;
		// Rerolls until the pick differs from prevId; with a single match the count check ends the
		// loop on the first pass.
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

	public static DExchangeSpecial GetExchangeById(int id)
	{
		// Throws KeyNotFoundException when no entry has this id.
		return table [id.ToString ()];
	}

	public static int GetMaxLevel()
	{
		// Starts at 1, so an empty table or lower levels still yield 1.
		int maxLevel = 1;
		foreach (var kv in table) {
			if(kv.Value != null && kv.Value.level > maxLevel)
				maxLevel = kv.Value.level;
		}
		
		return maxLevel;
	}
}
