// Stand-in for the Quaravel online service the app's native side talks to: the player's score and
// awarded achievements it holds, the other players' entries (with their pictures), and its leaderboards as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace QuaravelIntegration
{
	public static class Quaravel
	{
		public class Entry { public string identifier, nickname, date; public long score; public bool friend; public byte[] picture; }
		public static string PlayerId = "player", PlayerNickname = "Player";
		public static readonly List<Entry> Entries = new List<Entry>();
		public static readonly SortedSet<int> Achievements = new SortedSet<int>();
		static Quaravel() { Host.Resetting += () => { Entries.Clear(); Achievements.Clear(); PlayerId = "player"; PlayerNickname = "Player"; }; }

		/// <summary>Another player's score and picture (PNG bytes, if any); a friend's also shows on the private (friends) board.</summary>
		public static void AddEntry(string identifier, string nickname, long score, bool friend = false, byte[] picture = null)
		{
			Entries.Add(new Entry { identifier = identifier, nickname = nickname, score = score, friend = friend, picture = picture, date = DateTime.Now.ToString("yyyy-MM-dd") });
		}

		// The player's own entry keeps the best total submitted.
		internal static void SetScore(long score)
		{
			Entry me = Entries.FirstOrDefault(e => e.identifier == PlayerId);
			if (me == null) { AddEntry(PlayerId, PlayerNickname, score, true); return; }
			if (score > me.score) { me.score = score; me.date = DateTime.Now.ToString("yyyy-MM-dd"); }
		}

		/// <summary>{"leaderboard":[{"identifier","nickname" (percent-encoded),"score","date"}...]}, best first.</summary>
		internal static string LeaderboardJson(bool friendsOnly)
		{
			var rows = Listed(friendsOnly).Select(e => new Dictionary<string, string>
			{
				{ "identifier", e.identifier }, { "nickname", Uri.EscapeDataString(e.nickname) }, { "score", e.score.ToString() }, { "date", e.date }
			});
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "leaderboard", rows.ToList() } });
		}
		internal static IEnumerable<Entry> Listed(bool friendsOnly) { return Entries.Where(e => !friendsOnly || e.friend).OrderByDescending(e => e.score); }
	}
}
