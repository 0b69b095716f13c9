/*
 * Reads the track_text JSON resource once, when DAdCarTable is first used, into a table keyed by
 * id as text; entries are found by id (null when absent) or gathered by priority.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DAdCar
{
	public int id;
	public int priority;
	public string text;
}
public class DAdCarTable : DBaseTable
{
	public static Dictionary<string,DAdCar> table;
	
	static DAdCarTable() 
	{
		DBaseTable.DATA_FULL_PATH = "track_text";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DAdCar>> (data.text);
	}
	public static Dictionary<string,DAdCar> GetList()
	{
		return table;
	}
	public static DAdCar GetTalking(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Results come in the dictionary's order, not sorted; the list is empty when no entry has that
	/// priority.
	/// </summary>
	public static List<DAdCar> GetTrackTexts(int priority)
	{
		List<DAdCar> results = new List<DAdCar> ();
		foreach (var item in table) {
			if(item.Value.priority == priority)
				results.Add(item.Value);
		}
		return results;
	}
}
