/*
 * Loads tutorial texts from the "tutorial" resource, keyed by string ids, and returns one by id or
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DTutorial
{
	public string id;
	public string text;
}

public class DTutorialTable : DBaseTable
{
	public static Dictionary<string,DTutorial> table;
	
	static DTutorialTable() 
	{
		DBaseTable.DATA_FULL_PATH = "tutorial";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DTutorial>> (data.text);
	}
	public static DTutorial GetTutorial(string id)
	{
		// Calling ToString on a string returns the same string, so the key is used exactly as
		// given.
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}
}
