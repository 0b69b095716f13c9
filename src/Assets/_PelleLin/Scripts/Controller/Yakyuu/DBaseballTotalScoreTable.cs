using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A total-score reward: reaching score gives quantity of item id (1001 = ticket, else a food id).
/// </summary>
public class DBaseballTotalScore
{
	public int id;
	public string name;
	public int quantity;
	public long score;
}

public class DBaseballTotalScoreTable : DBaseTable
{
	public static Dictionary<string, DBaseballTotalScore> table;
	private static List<DBaseballTotalScore> sorted;

	static DBaseballTotalScoreTable()
	{
		DBaseTable.DATA_FULL_PATH = "baseball_totalscore";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DBaseballTotalScore>> (data.text);
		sorted = new List<DBaseballTotalScore> (table.Values);
		sorted.Sort ((a, b) => a.score.CompareTo (b.score));
	}

	public static long GetMinScore ()
	{
		return sorted [0].score;
	}

	public static long GetMaxScore ()
	{
		return sorted [sorted.Count - 1].score;
	}

	/// <summary>
	/// The rewards with lastBonus &lt; score &lt;= score, lowest first.
	/// </summary>
	public static List<DBaseballTotalScore> FindListBonusBetweenScores (long lastBonus, long score)
	{
		return sorted.FindAll (r => r.score > lastBonus && r.score <= score);
	}

	/// <summary>
	/// The next reward to reach: the lowest one above score (null if none).
	/// </summary>
	public static DBaseballTotalScore FindNextBonusWithScore (long score)
	{
		return sorted.Find (r => r.score > score);
	}

	public static List<long> GetAllScore ()
	{
		return sorted.ConvertAll (r => r.score);
	}
}
