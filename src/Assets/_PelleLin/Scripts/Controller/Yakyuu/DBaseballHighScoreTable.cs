using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A high-score reward: reaching score gives quantity of item id (1001 = ticket, else a food id).
/// </summary>
public class DBaseballHighScore
{
	public int id;
	public string name;
	public int quantity;
	public int score;
}

public class DBaseballHighScoreTable : DBaseTable
{
	public static Dictionary<string, DBaseballHighScore> table;
	private static List<DBaseballHighScore> sorted;

	static DBaseballHighScoreTable()
	{
		DBaseTable.DATA_FULL_PATH = "baseball_highscore";
		TextAsset data = Resources.Load (DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string, DBaseballHighScore>> (data.text);
		sorted = new List<DBaseballHighScore> (table.Values);
		sorted.Sort ((a, b) => a.score.CompareTo (b.score));
	}

	public static int GetMinScore ()
	{
		return sorted [0].score;
	}

	public static int GetMaxScore ()
	{
		return sorted [sorted.Count - 1].score;
	}

	/// <summary>
	/// The rewards with lastBonus &lt; score &lt;= score, lowest first.
	/// </summary>
	public static List<DBaseballHighScore> FindListBonusBetweenScores (int lastBonus, int score)
	{
		return sorted.FindAll (r => r.score > lastBonus && r.score <= score);
	}

	/// <summary>
	/// The next reward to reach: the lowest one above score (null if none).
	/// </summary>
	public static DBaseballHighScore FindNextBonusWithScore (int score)
	{
		return sorted.Find (r => r.score > score);
	}

	public static List<int> GetAllScore ()
	{
		return sorted.ConvertAll (r => r.score);
	}
}
