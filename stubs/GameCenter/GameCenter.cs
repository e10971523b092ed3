// Stand-in for the engine's social API (Social, UnityEngine.SocialPlatforms) with Game Center as the
// platform: the local player signs in when asked; reported progress and scores are held for the run
// and loaded back; the native achievement and leaderboard screens are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
	public interface IScore { long value { get; } }
	public interface ILeaderboard { string id { get; set; } IScore localUserScore { get; } }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static bool Authenticated, CompletionBanner;
		public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		/// <summary>"achievements" or "leaderboard", each time the game opened that screen.</summary>
		public static readonly List<string> Screens = new List<string>();
		static GameCenterPlatform()
		{
			Host.Resetting += () => { Authenticated = CompletionBanner = false; Progress.Clear(); Scores.Clear(); Screens.Clear(); };
		}

		public static void ResetAllAchievements(Action<bool> callback)
		{
			if (Authenticated) Progress.Clear();
			callback(Authenticated);
		}
		public static void ShowDefaultAchievementCompletionBanner(bool value) { CompletionBanner = value; }

		internal static readonly ILocalUser localUser = new LocalUser();
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return Authenticated; } }
			public void Authenticate(Action<bool> callback) { Authenticated = true; callback(true); }
		}
		internal class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
		}
		internal class Score : IScore { public long value { get; set; } }
		internal class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public IScore localUserScore { get { long v; Scores.TryGetValue(id ?? "", out v); return new Score { value = v }; } }
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get { return GameCenterPlatform.localUser; } }
		// Progress only grows, up to 100; a leaderboard keeps the best score.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = GameCenterPlatform.Authenticated;
			if (ok)
			{
				double old;
				GameCenterPlatform.Progress.TryGetValue(achievementID, out old);
				GameCenterPlatform.Progress[achievementID] = Math.Min(100, Math.Max(old, progress));
			}
			callback(ok);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = GameCenterPlatform.Authenticated;
			long old;
			if (ok && (!GameCenterPlatform.Scores.TryGetValue(board, out old) || score > old)) GameCenterPlatform.Scores[board] = score;
			callback(ok);
		}
		/// <summary>A snapshot of the progress reported so far (none before sign-in).</summary>
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(GameCenterPlatform.Authenticated
				? GameCenterPlatform.Progress.Select(kv => (IAchievement)new GameCenterPlatform.Achievement { id = kv.Key, percentCompleted = kv.Value }).ToArray()
				: new IAchievement[0]);
		}
		public static ILeaderboard CreateLeaderboard() { return new GameCenterPlatform.Leaderboard(); }
		public static void ShowAchievementsUI() { GameCenterPlatform.Screens.Add("achievements"); }
		public static void ShowLeaderboardUI() { GameCenterPlatform.Screens.Add("leaderboard"); }
	}
}
