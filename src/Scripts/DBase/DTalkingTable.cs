/*
 * Loads dialogue lines from the "talking" resource and returns one entry by id, or all texts that
 * belong to a worker.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DTalking
{
	public int id;
	public int worker_id;
	public string text;
}
public class DTalkingTable : DBaseTable
{
	public static Dictionary<string,DTalking> table;
	
	static DTalkingTable() 
	{
		DBaseTable.DATA_FULL_PATH = "talking";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DTalking>> (data.text);
	}
	public static DTalking GetTalking(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Returns only the text strings, in dictionary enumeration order, and an empty list for a
	/// worker with no lines.
	/// </summary>
	public static List<string> GetTalkings(int workerId)
	{
		List<string> talks = new List<string> ();
		foreach (var item in table) {
			if(item.Value.worker_id == workerId)
				talks.Add(item.Value.text);
		}
		return talks;
	}
}
