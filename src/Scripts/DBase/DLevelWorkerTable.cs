/*
 * Loads per-level worker data from the "levelworker" resource, keyed by worker id followed by
 * level. It provides lookup plus a cached highest level for each worker.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DLevelWorker
{
	public int worker_id;
	public int level;
	public string description;
	public int price_buy_gold;
	public int special_rarity;
	public float grow_speedup_rate;
}

public class DLevelWorkerTable : DBaseTable
{
	public static Dictionary<string, DLevelWorker> table;
	private static Dictionary<int, int> maxLevels;

	static DLevelWorkerTable() 
	{
		DBaseTable.DATA_FULL_PATH = "levelworker";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DLevelWorker>> (data.text);
	}

	public static DLevelWorker GetLevelWorker (int workerId, int level)
	{
		string key = workerId.ToString () + level.ToString ();
		if (table.ContainsKey (key)) {
			return table [key];
		}
		return null;
	}

	/// <summary>
	/// Caches the answer per worker, including -1 for a worker with no entries.
	/// </summary>
	public static int MaxLevel (int workerId)
	{
		if (maxLevels == null) {
			maxLevels = new Dictionary<int, int> ();
		}
		if (maxLevels.ContainsKey (workerId)) {
			return maxLevels [workerId];
		}

		int maxLevel = -1;
		foreach (string key in table.Keys) {
			// Reads the first character as the worker id, so keys must begin with a single-digit
			// id; "14" means worker 1, level 4.
			int fi = int.Parse (key.Substring (0, 1));
			if (fi == workerId) {
				int le = int.Parse (key.Substring (1, key.Length - 1));
				if (maxLevel < le) {
					maxLevel = le;
				}
			}
		}
		maxLevels.Add (workerId, maxLevel);
		return maxLevel;
	}

}
