/*
 * Checks what a game over stores, reports and shows: records that only rise, lifetime totals,
 * score streaks, the ad and rating counters, the running average, the favourite character, reports
 * when signed in, and the delivery label. Most tests seed ObscuredPrefs before Launch and end
 * games through GameOverWith, while one plays a short run and sets IsGameOver instead.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : SceneTest
{
	/// <summary>
	/// Switching the canvas off before on makes it newly active on every call, so each call counts
	/// as one finished game, as the tests with several calls expect.
	/// </summary>
	void GameOverWith(int score)
	{
		GameStats.CurrentScore = score;
		Menu.gameOverCanvas.SetActive(false);
		Menu.gameOverCanvas.SetActive(true);
	}

	[Fact]
	public void GameOver_SavesStatsRecordsAndReports()
	{
		Launch();
		StartRun();
		// Three frames with IsScore set give a score of 3, which best, total and the average below
		// all equal.
		for (int i = 0; i < 3; i++)
		{
			AppSettings.IsScore = true;
			EngineHost.Frame();
		}
		GameStats.ZombiesKilledThisGame = 4;
		AppSettings.IsGameOver = true;
		EngineHost.Frame();
		Assert.True(Menu.gameOverCanvas.activeSelf);
		Assert.Equal(3, ObscuredPrefs.GetInt("best"));
		Assert.True(Find("NewBestDisplay") != null);
		Assert.Equal(36, ObscuredPrefs.GetInt("coinsBest"));
		Assert.Equal(4, ObscuredPrefs.GetInt("zombiesBest"));
		Assert.Equal(4, ObscuredPrefs.GetInt("ZombiesKilledOneGame"));
		// A score of 3 adds 0.5 to gamesToAd.
		Assert.Equal(0.5f, ObscuredPrefs.GetFloat("gamesToAd"));
		Assert.Equal(3, ObscuredPrefs.GetInt("total"));
		Assert.Equal(36, ObscuredPrefs.GetInt("totalCoins"));
		Assert.Equal(4, ObscuredPrefs.GetInt("totalZombiesKilled"));
		Assert.Equal(3f, ObscuredPrefs.GetFloat("average_score"));
		Assert.Equal(1, ObscuredPrefs.GetInt("gamesToRate"));
		Assert.Equal(1, ObscuredPrefs.GetInt("3tdinarow"));
		Assert.Equal(1, ObscuredPrefs.GetInt("played_as_0"));
		Assert.Equal(0, ObscuredPrefs.GetInt("favorite_character"));
		Assert.True(AppSettings.IsNotFirstLaunch);
		Assert.Contains("Reported score successfully", Output);
		Assert.Contains("Reported total successfully", Output);
		Assert.Contains("Reported kills successfully", Output);
		Assert.Contains("CustomEvent Game_Over_Event: current_character=character0, deliveries=3", Output);
		// Cancelling notifications and setting the label come a little after the game over, and
		// the camera is grey within the next second.
		Run(0.2f);
		Assert.Contains("Notifications cancelled", Output);
		Assert.False(NotificationControllerAndroid.cancelNotifications);
		Assert.Equal("DELIVERIES", Get<Text>("DeliveriesLabel").text);
		Run(1f);
		Assert.Equal(0f, Camera.main.GetComponent<CameraDesaturate>().saturation);
		Assert.Equal(2f, CameraDesaturate.speed);
	}

	[Fact]
	public void GameOver_RecordsOnlyRiseAndLifetimeStatsAreKept()
	{
		// Records above this game's values must stay, and the two lifetime counts that a game over
		// does not raise keep their seeded values.
		ObscuredPrefs.SetInt("best", 10);
		ObscuredPrefs.SetInt("coinsBest", 100);
		ObscuredPrefs.SetInt("ZombiesKilledOneGame", 9);
		ObscuredPrefs.SetInt("ChargersCollected", 300);
		ObscuredPrefs.SetInt("HeroesUpgraded", 6);
		ObscuredPrefs.SetInt("gamesplayed", 3);
		Launch();
		GameStats.CoinsThisGame = 50;
		GameStats.ZombiesKilledThisGame = 2;
		GameOverWith(10);
		GameOverWith(5);
		Assert.Equal(10, ObscuredPrefs.GetInt("best"));
		Assert.Null(Find("NewBestDisplay"));
		Assert.Equal(100, ObscuredPrefs.GetInt("coinsBest"));
		Assert.Equal(9, ObscuredPrefs.GetInt("ZombiesKilledOneGame"));
		Assert.Equal(300, ObscuredPrefs.GetInt("ChargersCollected"));
		Assert.Equal(6, ObscuredPrefs.GetInt("HeroesUpgraded"));
	}

	/// <summary>
	/// A score at or above the streak value raises the counter and a lower one resets it, so 16,
	/// 14, 16 ends at 1 with no flag, while 3, 3, 3, 0 sets the flag and still shows 3 after the
	/// lower game.
	/// </summary>
	[Theory]
	[InlineData("15x3", "15tdinarow", new[] { 16, 15, 20 }, true, 3)]
	[InlineData("15x3", "15tdinarow", new[] { 16, 14, 16 }, false, 1)]
	[InlineData("10x3", "10tdinarow", new[] { 10, 12, 11 }, true, 3)]
	[InlineData("3x3", "3tdinarow", new[] { 3, 2, 3 }, false, 1)]
	[InlineData("3x3", "3tdinarow", new[] { 3, 3, 3, 0 }, true, 3)]
	public void GameOver_StreaksOfThreeSetTheirFlagAndALowerGameResets(string flag, string counter, int[] scores, bool set, int count)
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		foreach (int score in scores) GameOverWith(score);
		Assert.Equal(set, ObscuredPrefs.GetBool(flag));
		Assert.Equal(count, ObscuredPrefs.GetInt(counter));
	}

	/// <summary>
	/// The step grows with the score: 0.5 for 3, 1 for 4 and 9, 2 for 10.
	/// </summary>
	[Theory]
	[InlineData(3, 0.5f)]
	[InlineData(4, 1f)]
	[InlineData(9, 1f)]
	[InlineData(10, 2f)]
	public void GameOver_GamesToAdStepsWithTheScore(int score, float step)
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		ObscuredPrefs.SetFloat("gamesToAd", 1f);
		Launch();
		GameOverWith(score);
		Assert.Equal(1f + step, ObscuredPrefs.GetFloat("gamesToAd"));
	}

	/// <summary>
	/// With five games at an average of 6, a score of 11 gives 7, which matches 6 + (11 − 6) / 5;
	/// gamesToRate becomes 1 unless rate is 1.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 0)]
	[InlineData(2, 1)]
	public void GameOver_RunningAverageAndTheRatingCounter(int rate, int gamesToRate)
	{
		ObscuredPrefs.SetInt("gamesplayed", 5);
		ObscuredPrefs.SetFloat("average_score", 6f);
		ObscuredPrefs.SetInt("rate", rate);
		Launch();
		GameOverWith(11);
		Assert.Equal(7f, ObscuredPrefs.GetFloat("average_score"), 4);
		Assert.Equal(gamesToRate, ObscuredPrefs.GetInt("gamesToRate"));
	}

	[Fact]
	public void GameOver_FavoriteCharacterIsTheLowestIndexOnATie()
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		ObscuredPrefs.SetInt("played_as_2", 1);
		ObscuredPrefs.SetInt("played_as_4", 1);
		ObscuredPrefs.SetInt("currentSkin", 4);
		Launch();
		GameOverWith(1);
		Assert.Equal(2, ObscuredPrefs.GetInt("played_as_4"));
		Assert.Equal(4, ObscuredPrefs.GetInt("favorite_character"));
		AppSettings.ActualPlayerSkin = 2;
		GameOverWith(1);
		Assert.Equal(2, ObscuredPrefs.GetInt("favorite_character"));
	}

	[Fact]
	public void GameOver_NothingReportedWhenNotSignedIn()
	{
		// The stub's sign-in refuses, so no score is reported, though the analytics event is still
		// written.
		UnityEngine.SocialPlatforms.Local.refuseSignIn = true;
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		GameOverWith(8);
		Assert.DoesNotContain("Reporting score", Output);
		Assert.Contains("CustomEvent Game_Over_Event", Output);
	}

	[Theory]
	[InlineData(1, "DELIVERY")]
	[InlineData(0, "DELIVERIES")]
	[InlineData(2, "DELIVERIES")]
	public void GameOver_DeliveryLabelIsSingularOnlyForOne(int score, string label)
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		GameOverWith(score);
		// The label is set a short while after the game over, so time runs before it is read.
		Run(0.2f);
		Assert.Equal(label, Get<Text>("DeliveriesLabel").text);
	}
}
