/*
 * Loads field definitions from the "field" resource on first access to the class and returns one
 * by id, or null when the id is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DField
{
	public int id;
	public string name;
	public string description;
	public int max_quantity_material;
}

public class DFieldTable : DBaseTable
{
	public static Dictionary<string,DField> table;
	
	static DFieldTable() 
	{
		DBaseTable.DATA_FULL_PATH = "field";
		TextAsset data = Resources.Load(DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DField>>(data.text);
	}
	public static DField GetField(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}
}
