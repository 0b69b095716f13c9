/*
 * Loads worker definitions from the "worker" resource on first use and offers lookup by id, the
 * list of all ids and the entry count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DWorker
{
	public int id;
	public string name;
}

public class DWorkerTable : DBaseTable
{
	public static Dictionary<string,DWorker> table;

	static DWorkerTable() 
	{
		DBaseTable.DATA_FULL_PATH = "worker";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DWorker>> (data.text);
	}

	public static DWorker GetWorker(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Parses every key back to int in dictionary enumeration order; a key that is not a number
	/// makes int.Parse throw.
	/// </summary>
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
