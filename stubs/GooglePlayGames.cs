// Stand-in for Google Play Games (GooglePlayGames): no service is reached; the leaderboard keeps the
// best score reported per board and is printed when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			best[board] = Math.Max(score, best.GetValueOrDefault(board));
			Debug.Log("Leaderboard " + board + " reported " + score);
			callback(true);
		}

		public void ShowLeaderboardUI(string board) => Debug.Log("Leaderboard " + board + " best " + best.GetValueOrDefault(board));
	}
}
