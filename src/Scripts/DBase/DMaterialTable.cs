/*
 * Loads material definitions from the "material" resource into materialTable on first access to
 * the class, and returns one by id, or null when the id has no entry.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DMaterial
{
	public int id;
	public string name;
	public float time_grow;
	public int field_id;
	public int young;
	public int food_id;
	public int quantity;
}

public class DMaterialTable : DBaseTable
{
	public static Dictionary<string,DMaterial> materialTable;
	
	static DMaterialTable() {
		DBaseTable.DATA_FULL_PATH = "material";

		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		materialTable = JsonMapper.ToObject<Dictionary<string,DMaterial>> (data.text);
	}
	public static DMaterial GetMaterial(int id)
	{
		if(materialTable.ContainsKey(id.ToString())){
			return materialTable[id.ToString()];
		}
		return null;
	}
}
