// Stand-in for the app's native Android activity (com.quaravel.shibshibwar.UnityPlayerNativeActivity):
// its Quaravel calls go to the Quaravel service stand-in, its dialogs are recorded for the host to
// answer, and its answers reach the game as UnitySendMessage would; a frame after a leaderboard's
// answer, its players' pictures are saved and named to the game (LoadedImage).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuaravelIntegration;
using UnityEngine;

namespace com.quaravel.shibshibwar
{
	public static class UnityPlayerNativeActivity
	{
		internal const string Name = "com.quaravel.shibshibwar.UnityPlayerNativeActivity";
		// The milestone names of the achievement ids the game awards (0..9).
		static readonly string[] achievementNames = { "First ShibShib", "12 ShibShibs", "36 ShibShibs", "60 ShibShibs", "100 ShibShibs",
			"150 ShibShibs", "200 ShibShibs", "264 ShibShibs", "330 ShibShibs", "396 ShibShibs" };
		// Each dialog's buttons that answer the game, by the message they send.
		static readonly Dictionary<string, string[]> replies = new Dictionary<string, string[]>
		{
			{ "showAchivementAlert", new[] { "gotAlert" } },
			{ "showLeaderboardAlert", new[] { "gotAlert" } },
			{ "showRateUs", new[] { "gotoL", "gotoNOT", "gotoBUY" } },
			{ "ShowNetworkErrorMsg", new string[0] },
		};
		/// <summary>Every dialog shown, in order; OpenDialog is the one waiting for an answer.</summary>
		public static readonly List<string> Dialogs = new List<string>();
		public static string OpenDialog;
		// Pictures to download: the listed player and the frame of the board's answer.
		static readonly List<KeyValuePair<Quaravel.Entry, int>> downloads = new List<KeyValuePair<Quaravel.Entry, int>>();
		static UnityPlayerNativeActivity()
		{
			Host.Resetting += () => { Dialogs.Clear(); OpenDialog = null; downloads.Clear(); };
			World.BeforeUpdate += () =>
			{
				foreach (var d in downloads.Where(d => d.Value < Time.frameCount).ToArray())
				{
					downloads.Remove(d);
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllBytes(Application.persistentDataPath + "/" + d.Key.identifier + ".PNG", d.Key.picture);
					Host.SendMessage("LoadedImage", d.Key.identifier);
				}
			};
		}

		static bool Online { get { return Host.Reachability != NetworkReachability.NotReachable; } }

		internal static object Invoke(string member, object[] a)
		{
			switch (member)
			{
				case "requesQuaraveltToken":
					if (Online) PlayerPrefs.SetInt("ConnectedToQuaravel", 1);
					Host.SendMessage("finishedConnecting", Online ? "1" : "0");
					return null;
				case "setQuaravelScore": Submit("ErrorSubmittingScore", () => Quaravel.SetScore(Convert.ToInt64(a[0]))); return null;
				case "awardQuaravelAchievement": Submit("ErrorSubmittingAchievement", () => Quaravel.Achievements.Add(Convert.ToInt32(a[0]))); return null;
				case "requestQuaravelGlobalLeaderboards":
				case "requestQuaravelPrivateLeaderboards":
					if (!Online) return null;
					bool friendsOnly = member.Contains("Private");
					Host.SendMessage("gotQuaravelLeaderboard", Quaravel.LeaderboardJson(friendsOnly));
					foreach (Quaravel.Entry e in Quaravel.Listed(friendsOnly).Where(e => e.picture != null))
						downloads.Add(new KeyValuePair<Quaravel.Entry, int>(e, Time.frameCount));
					return null;
				case "SyncAchievements":
					if (!Online) return null;
					foreach (int id in Quaravel.Achievements.ToArray()) Host.SendMessage("SaveEncryptedAchievement", achievementNames[id]);
					Host.SendMessage("submitAchivementObj", "");
					return null;
				case "showAchivementAlert":
				case "showLeaderboardAlert":
				case "showRateUs":
				case "ShowNetworkErrorMsg":
					Dialogs.Add(member);
					OpenDialog = member;
					return null;
			}
			throw AndroidJavaObject.NoSuchMember(Name, member);
		}

		// Offline, the submission fails and the flag the game polls asks it to retry.
		static void Submit(string errorFlag, Action submit)
		{
			if (Online) submit();
			PlayerPrefs.SetInt(errorFlag, Online ? 0 : 1);
		}

		/// <summary>The player presses a button of the open dialog: reply is the message it sends
		/// (gotAlert; gotoL, gotoNOT or gotoBUY), or null for a button that only closes it.</summary>
		public static void Answer(string reply)
		{
			if (OpenDialog == null) throw new InvalidOperationException("no dialog is open");
			if (reply != null && !replies[OpenDialog].Contains(reply)) throw new ArgumentException(OpenDialog + " has no answer " + reply);
			OpenDialog = null;
			if (reply != null) Host.SendMessage(reply, "");
		}
	}
}
