/*
 * Loads missions from the "mission" resource and serves them by id, or filters them by the level
 * they are drawn at and optionally by whether they are special. Each filter walks every entry and
 * returns a new list in dictionary enumeration order, empty when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DMission
{
	public int id;
	public string name;
	public string description;
	
	public List<int> list_require_food_id;
	public List<int> list_require_food_quantity;
	public List<int> list_get_food_id;
	public List<int> list_get_food_quantity;

	public bool is_special;
	public float special_time_limit;
	public int level_for_random;
	
}

public class DMissionTable : DBaseTable
{
	public static Dictionary<string,DMission> table;
	
	static DMissionTable() {
		DBaseTable.DATA_FULL_PATH = "mission";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DMission>> (data.text);
	}

	public static DMission GetMission(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	public static List<DMission> GetMissions (int level_for_random)
	{
		List<DMission> missions = new List<DMission> ();
		foreach (string key in table.Keys) {
			if(table[key].level_for_random == level_for_random){
				missions.Add(table[key]);
			}
		}
		return missions;
	}

	/// <summary>
	/// Runs the same scan as the one-argument overload with an added is_special test; the id-only
	/// method below applies the identical test.
	/// </summary>
	public static List<DMission> GetMissions (int level_for_random, bool isSpecial)
	{
		List<DMission> missions = new List<DMission> ();
		foreach (string key in table.Keys) {
			if(table[key].level_for_random == level_for_random && table[key].is_special == isSpecial){
				missions.Add(table[key]);
			}
		}
		return missions;
	}

	/// <summary>
	/// Collects each match's id field rather than its dictionary key.
	/// </summary>
	public static List<int> GetMissionIds (int level_for_random, bool isSpecial)
	{
		List<int> missions = new List<int> ();
		foreach (string key in table.Keys) {
			if(table[key].level_for_random == level_for_random && table[key].is_special == isSpecial){
				missions.Add(table[key].id);
			}
		}
		return missions;
	}
}
