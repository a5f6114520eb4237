/*
 * These tests check leaderboard and achievement reporting through Unity's Social API, using
 * GameCenterImplementation, GameCenterController and AchievementController from the launched
 * scene. Counts are read with Social.LoadAchievements right after each call, so the local social
 * backend must finish its callbacks before returning. Each threshold row expects both achievement
 * checkers to report the same count, which doubles the total.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class ServiceTests : SceneTest
{
	/// <summary>
	/// Counts the reported achievements; count stays 0 if the callback never runs.
	/// </summary>
	static int Reported()
	{
		int count = 0;
		Social.LoadAchievements(a => count = a.Length);
		return count;
	}

	[Fact]
	public void Leaderboards_ShowReportAndCheckWhenSignedIn()
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetInt("best", 5);
		Launch();
		var service = Get<GameCenterImplementation>("GameCenter");
		// Each leaderboard or achievements screen shown adds one to the session visit counter.
		service.ShowLeaderboard();
		service.ShowAchievements();
		Assert.Contains("Social: leaderboard UI shown", Output);
		Assert.Contains("Social: achievements UI shown", Output);
		Assert.Equal(2, ObscuredPrefs.GetInt("gamecenter_visits_this_session"));
		service.ReportScore(5);
		service.ReportTotal(9);
		service.ReportKills(11);
		long total = 0;
		// The total leaderboard holds the 9 reported by ReportTotal.
		Social.LoadScores("LEADERBOARD_ID_TOTAL", s => total = s[0].value);
		Assert.Equal(9, total);
		// A best of 5 reports one achievement, as in the threshold row for best 5.
		service.CheckAchievements();
		Assert.Equal(1, Reported());

		var controller = Get<GameCenterController>("GameCenterController");
		controller.ShowLeaderboard();
		controller.ShowAchievements();
		Assert.Equal(4, ObscuredPrefs.GetInt("gamecenter_visits_this_session"));
		controller.ReportScore(8, "1");
		controller.UnlockAchievement("a");
		Assert.Equal(2, Reported());
		// After the controller's own report and the second checker, three achievements exist, and
		// the third ID ends in ".0".
		Get<AchievementController>("Achievements").CheckAchievements();
		IAchievement[] all = null;
		Social.LoadAchievements(a => all = a);
		Assert.Equal(3, all.Length);
		Assert.EndsWith(".0", all[2].id);
	}

	[Fact]
	public void Leaderboards_RefusedSignInIsTriedAgainOnDemand()
	{
		// Sign-in is refused at launch, so CanceledLogin is set and neither checker reports
		// anything.
		Local.refuseSignIn = true;
		ObscuredPrefs.SetInt("best", 5);
		Launch();
		Assert.True(AppSettings.CanceledLogin);
		Assert.False(Social.localUser.authenticated);
		var service = Get<GameCenterImplementation>("GameCenter");
		service.CheckAchievements();
		Get<AchievementController>("Achievements").CheckAchievements();
		Assert.Equal(0, Reported());
		// While sign-in is still refused, the leaderboard is not shown. Once sign-in is allowed,
		// showing it signs in and displays it, but the visit counter stays at 0.
		service.ShowLeaderboard();
		Assert.DoesNotContain("leaderboard UI shown", Output);
		Local.refuseSignIn = false;
		service.ShowLeaderboard();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("Social: leaderboard UI shown", Output);
		Assert.Equal(0, ObscuredPrefs.GetInt("gamecenter_visits_this_session"));
	}

	/// <summary>
	/// Each row saves one stat before launch and gives the number of achievements one checker
	/// reports. For example, best 4 gives 0, 5 gives 1 and 50 gives 2, and games played 999 gives 3
	/// while 1000 gives 4.
	/// </summary>
	[Theory]
	[InlineData("best", 4, 0)]
	[InlineData("best", 5, 1)]
	[InlineData("best", 50, 2)]
	[InlineData("NoChargers", 10, 1)]
	[InlineData("gamesplayed", 999, 3)]
	[InlineData("gamesplayed", 1000, 4)]
	[InlineData("total", 2500, 2)]
	[InlineData("ZombiesKilledOneGame", 50, 1)]
	[InlineData("Combo", 12, 2)]
	[InlineData("HeroesUpgraded", 20, 3)]
	[InlineData("coins", 10000, 1)]
	[InlineData("SuperMoveOneGame", 9, 1)]
	[InlineData("ChargersCollected", 499, 1)]
	[InlineData("ClawMachineUses", 200, 2)]
	[InlineData("ZombiesKilledTotal", 2000, 2)]
	[InlineData("ScoreWithoutSuperMove", 15, 2)]
	public void Achievements_EachThresholdIsReportedOnceReached(string stat, int value, int achievements)
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetInt(stat, value);
		Launch();
		Get<GameCenterImplementation>("GameCenter").CheckAchievements();
		Assert.Equal(achievements, Reported());
		Get<AchievementController>("Achievements").CheckAchievements();
		Assert.Equal(2 * achievements, Reported());
	}

	[Theory]
	[InlineData(new[] { "3x3", "10x3", "15x3" }, 3)]
	[InlineData(new[] { "23" }, 0)]
	[InlineData(new[] { "23", "24" }, 1)]
	public void Achievements_ChallengeAndCharacterFlags(string[] flags, int achievements)
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		foreach (string flag in flags) ObscuredPrefs.SetBool(flag, true);
		Launch();
		Get<GameCenterImplementation>("GameCenter").CheckAchievements();
		Get<AchievementController>("Achievements").CheckAchievements();
		Assert.Equal(2 * achievements, Reported());
	}
}
