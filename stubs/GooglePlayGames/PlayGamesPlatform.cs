// Stand-in for Google Play Games, a sign-in service: Activate makes it Social.Active, signing in
// succeeds, reported scores and achievements are kept and the leaderboard is printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly HashSet<string> achievements = new HashSet<string>();
		string defaultLeaderboard;

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100.0)
			{
				achievements.Add(achievementID);
			}
			callback(true);
		}

		public void SetDefaultLeaderboardForUI(string board)
		{
			defaultLeaderboard = board;
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[leaderboard] " + defaultLeaderboard + ": best " + scores.GetValueOrDefault(defaultLeaderboard));
		}
	}
}
