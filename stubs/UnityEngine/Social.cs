// Stand-in for the engine's Social API and its game service (a sign-in and game-service
// stand-in, not a real service): a local player signs in, and reported scores and achievements
// are kept here and given back.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface IAchievement { string id { get; } double percentCompleted { get; } }
	public interface IScore { string leaderboardID { get; } long value { get; } }
	public interface ILeaderboard { string id { get; set; } }

	/// <summary>The local game service that Social forwards to.</summary>
	public class Local : ILocalUser
	{
		class Entry : IAchievement, IScore, ILeaderboard
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public string leaderboardID { get; set; }
			public long value { get; set; }
		}

		/// <summary>A test's own call can make sign-in refuse.</summary>
		public static bool refuseSignIn;
		internal static readonly Local user = new Local();
		static readonly List<Entry> scores = new List<Entry>();
		static readonly Dictionary<string, Entry> achievements = new Dictionary<string, Entry>();
		static bool signedIn;

		public bool authenticated { get { return signedIn; } }
		public void Authenticate(Action<bool> callback)
		{
			signedIn = !refuseSignIn;
			Console.WriteLine(signedIn ? "Social: local player signed in" : "Social: sign-in refused");
			callback(signedIn);
		}

		internal static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn) scores.Add(new Entry { leaderboardID = board, value = score });
			callback(signedIn);
		}
		internal static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (signedIn) achievements[id] = new Entry { id = id, percentCompleted = progress };
			callback(signedIn);
		}
		internal static IAchievement[] Achievements() { return new List<Entry>(achievements.Values).ToArray(); }
		internal static IScore[] Scores(string board) { return scores.FindAll(s => s.leaderboardID == board).ToArray(); }
		internal static ILeaderboard Leaderboard() { return new Entry(); }
		internal static void Reset() { refuseSignIn = false; signedIn = false; scores.Clear(); achievements.Clear(); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where on iOS it sets whether Game Center shows
		/// its own banner when an achievement completes.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine
{
	using SocialPlatforms;

	public static class Social
	{
		public static ILocalUser localUser { get { return Local.user; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Local.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Local.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(Local.Achievements()); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback(Local.Scores(leaderboardID)); }
		public static ILeaderboard CreateLeaderboard() { return Local.Leaderboard(); }
		/// <summary>
		/// Only writes a line in this stub, while Unity opens the active platform's leaderboard
		/// view.
		/// </summary>
		public static void ShowLeaderboardUI() { Console.WriteLine("Social: leaderboard UI shown"); }
		public static void ShowAchievementsUI() { Console.WriteLine("Social: achievements UI shown"); }
	}
}
