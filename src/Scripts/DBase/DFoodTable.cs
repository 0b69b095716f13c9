/*
 * Loads food definitions from the "food" resource, keyed by id string, each with a sale price,
 * processing inputs and outputs, and rank data. It exposes lookup by id, the full id list and the
 * count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DFood
{
	/// <summary>
	/// Fixed ids of five foods that callers can use without a table lookup.
	/// </summary>
	public const int FOOD_ID_CHICKEN = 1;
	public const int FOOD_ID_PIG = 2;
	public const int FOOD_ID_BEEF = 3;
	public const int FOOD_ID_EGG = 4;
	public const int FOOD_ID_MILK = 5;

	public int id;
	public string name;
	public string description;
	public int price_sell_gold;

	public int time_process;
	public List<int> list_process_food_id;
	public List<int> list_process_food_quantity;
	public int done_process_quantity;
	
	public int rank;
	public int first_bonus;
	public int instant_done_ticket;
	public string how_to_get_mission;
	public string how_to_get_processor;
}
public class DFoodTable : DBaseTable
{
	public static Dictionary<string,DFood> table;
	
	static DFoodTable() 
	{
		DBaseTable.DATA_FULL_PATH = "food";
		TextAsset data = Resources.Load(DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DFood>>(data.text);
	}
	public static DFood GetFood(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}
	/// <summary>
	/// Converts keys to ints like the other tables, so order follows dictionary enumeration and a
	/// key that is not a number throws.
	/// </summary>
	public static List<int> GetAllFoodIds()
	{
		string[] keys = new string[table.Keys.Count];
		table.Keys.CopyTo(keys, 0);
		
		List<int> ids = new List<int>();
		for(int i=0; i<keys.Length;i++)
			ids.Add(int.Parse(keys[i]));    
		return ids;
	}
	public static int Count()
	{
		return table.Keys.Count;
	}
}
