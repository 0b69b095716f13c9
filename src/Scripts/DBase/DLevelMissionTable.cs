/*
 * Loads mission settings per level from the "levelmission" resource and serves them by level along
 * with the highest level present.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DLevelMission
{
	public int level;
	public int total_mission_quantity;
	public int special_rate;
	public float come_back_time;
	public int ticket_comeback;
}

public class DLevelMissionTable : DBaseTable
{
	public static Dictionary<string, DLevelMission> table;
	private static int maxLevel = -1;

	static DLevelMissionTable() 
	{
		DBaseTable.DATA_FULL_PATH = "levelmission";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DLevelMission>> (data.text);
	}

	public static DLevelMission GetLevelMission (int id)
	{
		if (table.ContainsKey (id.ToString ())) {
			return table [id.ToString ()];
		}
		return null;
	}

	/// <summary>
	/// Computes the largest numeric key once and caches it in maxLevel. Because -1 also marks the
	/// value as not yet computed, an empty table is rescanned on every call.
	/// </summary>
	public static int MaxLevel ()
	{
		if (maxLevel != -1) {
			return maxLevel;
		}
		foreach (string key in table.Keys) { 
			int i = int.Parse (key);
			if (maxLevel < i) {
				maxLevel = i;
			}
		}
		return maxLevel;
	}

}
