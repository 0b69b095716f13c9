using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DTrackText
{
	public int id;
	public int priority;
	public string text;
}
public class DTrackTextTable : DBaseTable
{
	public static Dictionary<string,DTrackText> table;
	
	static DTrackTextTable() 
	{
		DBaseTable.DATA_FULL_PATH = "track_text";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DTrackText>> (data.text);
	}
	public static DTrackText GetTalking(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	public static List<DTrackText> GetTrackTexts(int priority)
	{
		List<DTrackText> results = new List<DTrackText> ();
		foreach (var item in table) {
			if(item.Value.priority == priority)
				results.Add(item.Value);
		}
		return results;
	}
}
