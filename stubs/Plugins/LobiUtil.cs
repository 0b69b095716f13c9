// Stand-in for LobiUtil (the game's wrapper over the Lobi ranking SDK): scores and leaderboard requests are recorded.
using System.Collections.Generic;

public class LobiUtil
{
	// Test hooks.
	public static readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
	public static int LeaderboardShownCount;

	public static void SubmitScore(string leaderboardId, long score)
	{
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
	}

	public static void ShowLeaderboard()
	{
		LeaderboardShownCount++;
	}
}
