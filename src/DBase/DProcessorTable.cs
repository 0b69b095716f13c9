/*
 * Loads processor definitions from the "processor" JSON resource into a string-keyed dictionary
 * the first time the class is touched. It then looks entries up by integer id, lists all ids and
 * counts entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DProcessor
{
	public int id;
	public string name;
	public string description;
	public int price_buy_gold;
	public List<int> list_process_food_id;
	public string note_description;
	public string shop_description;

}

public class DProcessorTable : DBaseTable
{
	public static Dictionary<string,DProcessor> table;

	static DProcessorTable() 
	{
		DBaseTable.DATA_FULL_PATH = "processor";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DProcessor>> (data.text);
	}

	/// <summary>
	/// Turns the id into its decimal string to match the JSON keys, and returns null rather than
	/// throwing when the key is absent.
	/// </summary>
	public static DProcessor GetProcessor(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	public static List<int> GetAll()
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
