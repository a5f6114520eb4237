/*
 * These tests follow a run from the play button to delivery, death and the paid retries. They
 * cover play counters in prefs, touch steering, score and coin payout, background segment stacking
 * with weather, and retries for coins or a rewarded video using the ad stubs. StartRun from
 * SceneTest sends StartGame and runs 0.3 s. The local Die helper saves two games played so death
 * offers the retry menu.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : SceneTest
{
	[Fact]
	public void StartRun_CountsTheGameAndStartsTheRun()
	{
		ObscuredPrefs.SetInt("best", 7);
		Launch();
		StartingLoop loop = Get<StartingLoop>("StartingLoop");
		// On the menu the Score text shows the saved best.
		Assert.Equal("7", Get<Text>("Score").text);
		// StartGame counts the game in both counters and flags the game as started right away.
		Find("MainMenu").SendMessage("StartGame");
		Assert.Equal(1, ObscuredPrefs.GetInt("gamesplayed"));
		Assert.Equal(1, ObscuredPrefs.GetInt("games_this_session"));
		Assert.True(AppSettings.IsGameStarted);
		// Player control is still off 0.1 s after StartGame and is on by 0.2 s, together with
		// camera follow.
		Run(0.1f);
		Assert.False(AppSettings.playerController.enabled);
		Run(0.1f);
		Assert.True(AppSettings.playerController.enabled && AppSettings.cameraFollowScript.enabled);
		Assert.True(Camera.main.GetComponent<Animator>().HasTrigger("RunGame"));
		Assert.True(AppSettings.PlayerObject.GetComponent<Animator>().HasTrigger("StartRun"));
		Assert.True(Get<Animator>("MainMenu").HasTrigger("HideMenu"));
		// The gate is placed 5.7 above the first fragment of the starting loop.
		Assert.Equal(loop.fragments[0].transform.localPosition.y + 5.7f, loop.gate.transform.localPosition.y, 3);
		Assert.Equal("0", Get<Text>("Score").text);
		Assert.Null(Find("AchievementsButton"));
		Assert.True(Get<Animator>("PiggyFlag").HasTrigger("SlideOut"));
		// While running, the menu theme is lowered to 0.3.
		Assert.Equal(0.3f, Sound.menuTheme.volume);
		Assert.False(Menu.tutorialAnim.activeSelf);
		// PiggyFlag is destroyed by 0.4 s after StartGame.
		Run(0.2f);
		Assert.Null(Find("PiggyFlag"));
		// The starting loop is still active at 4.9 s after StartGame (0.1 + 0.1 + 0.2 + 4.5). By
		// 5.2 s it is gone and firstLevelGates exists.
		Run(4.5f);
		Assert.True(loop.gameObject.activeSelf);
		Assert.Null(Find("firstLevelGates"));
		Run(0.3f);
		Assert.False(loop.gameObject.activeSelf);
		Assert.NotNull(Find("firstLevelGates"));
	}

	[Fact]
	public void Steer_PlayerGoesToTheFingerRaisedByTheFingerDistance()
	{
		Launch();
		StartRun();
		// Two increases and one decrease leave the finger distance at 2.2.
		Menu.IncreaseFingerDist();
		Menu.IncreaseFingerDist();
		Menu.DecreaseFingerDist();
		Assert.Equal(2.2f, AppSettings.FingerDistAmount, 4);
		// After one frame the player stands at the touch's world point, raised in y by the finger
		// distance.
		EngineHost.Touch(new Vector2(500, 300));
		EngineHost.Frame();
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector2(500, 300));
		Vector3 player = AppSettings.PlayerObject.transform.position;
		Assert.Equal(point.x, player.x, 3);
		Assert.Equal(point.y + 2.2f, player.y, 3);
	}

	[Fact]
	public void Steer_FingerIgnoredWhileControlIsOff()
	{
		Launch();
		// With no StartRun, control is off, so the touch leaves the player at x 0.
		EngineHost.Touch(new Vector2(500, 300));
		Run(0.2f);
		Assert.Equal(0f, AppSettings.PlayerObject.transform.position.x);
	}

	[Fact]
	public void Deliver_RaisesScoreAndPaysCoins()
	{
		Launch();
		StartRun();
		// The flag is set before each frame, so each set counts one delivery.
		AppSettings.IsScore = true;
		EngineHost.Frame();
		AppSettings.IsScore = true;
		EngineHost.Frame();
		Assert.Equal(2, (int)GameStats.CurrentScore);
		// Starting from 900 coins, the two deliveries pay 10 and then 12. This gives 22 for this
		// game and in total.
		Assert.Equal(900 + 10 + 12, Coins);
		Assert.Equal(22, GameStats.CoinsThisGame);
		Assert.Equal(22, GameStats.CoinsEarnedTotal);
		Assert.True(Menu.scoreCanvas.activeSelf);
		Run(0.2f);
		Assert.Contains(Find("BoingCoins").GetComponentsInChildren<BoingCoin>(), c => c.gameObject.activeSelf);
		// The Score text still reads 0 at 1.1 s and shows 2 by 1.4 s. The score canvas closes
		// between 1.4 and 1.5 s.
		Run(0.9f);
		Assert.Equal("0", Get<Text>("Score").text);
		Run(0.3f);
		Assert.Equal("2", Get<Text>("Score").text);
		Assert.True(Menu.scoreCanvas.activeSelf);
		Run(0.1f);
		Assert.False(Menu.scoreCanvas.activeSelf);
	}

	[Fact]
	public void Deliver_BackgroundSegmentsStackAndWeatherFollowsTheScore()
	{
		Launch();
		BackgroundController background = Get<BackgroundController>("Background");
		Collider2D player = AppSettings.PlayerObject.GetComponent<Collider2D>();
		GameObject first = background.currentSegment;
		// A second spawn trigger must not stack another segment. With score 0, the set-current
		// trigger also keeps the first segment.
		Find("SpawnNextTrigger").SendMessage("OnTriggerEnter2D", player);
		Find("SpawnNextTrigger").SendMessage("OnTriggerEnter2D", player);
		Find("SetCurrentTrigger").SendMessage("OnTriggerEnter2D", player);
		Assert.Same(first, background.currentSegment);
		GameStats.CurrentScore = 10;
		// At score 10 the set-current trigger switches to the next segment, 103.672 higher, and
		// the weather changes to wind.
		Find("SetCurrentTrigger").SendMessage("OnTriggerEnter2D", player);
		GameObject second = background.currentSegment;
		Assert.NotSame(first, second);
		Assert.Equal(first.transform.position.y + 103.672f, second.transform.position.y, 3);
		Assert.Equal("MD/SFX/wind_v01", Sound.weatherEffect.clip.name);
		Run(3.1f);
		// At score 12 the next segment again sits 103.672 above the last, and the weather becomes
		// rain.
		GameStats.CurrentScore = 12;
		Find("SpawnNextTrigger").SendMessage("OnTriggerEnter2D", player);
		Find("SetCurrentTrigger").SendMessage("OnTriggerEnter2D", player);
		Assert.Equal(second.transform.position.y + 103.672f, background.currentSegment.transform.position.y, 3);
		Assert.Equal("MD/SFX/rain_v01", Sound.weatherEffect.clip.name);
	}

	[Fact]
	public void Die_OffersTheRetryAndDesaturatesTheCamera()
	{
		// With one game already played, death shows the retry-before menu instead of game over and
		// starts desaturating the camera.
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		StartRun();
		AppSettings.IsRetryMenu = true;
		Run(0.1f);
		Assert.True(Menu.retryBeforeMenu.activeSelf && Menu.retryBeforeAnimator.HasTrigger("Intro"));
		Assert.False(Menu.gameOverCanvas.activeSelf);
		Assert.True(CameraDesaturate.desaturateCamera);
		// Saturation reaches 0 within about 4.2 s of the death.
		Run(4.1f);
		Assert.Equal(0f, Camera.main.GetComponent<CameraDesaturate>().saturation);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void Die_GameOverAtOnceWithFewGamesOrOnARestartedLevel(int gamesBefore, bool restarted)
	{
		// With no earlier games, or on a restarted level, death goes straight to game over and
		// clears the retry flag.
		ObscuredPrefs.SetInt("gamesplayed", gamesBefore);
		Launch();
		AppSettings.IsLevelRestarted = restarted;
		StartRun();
		AppSettings.IsRetryMenu = true;
		Run(0.1f);
		Assert.True(Menu.gameOverCanvas.activeSelf);
		Assert.False(Menu.retryBeforeMenu.activeSelf);
		Assert.False(AppSettings.IsRetryMenu);
	}

	void Die()
	{
		// Two games played are saved so that death offers the retry menu in the tests below.
		ObscuredPrefs.SetInt("gamesplayed", 2);
		Launch();
		StartRun();
		AppSettings.IsRetryMenu = true;
		Run(0.1f);
	}

	[Fact]
	public void RetryForCoins_SpendsOneHundredAndShowsTheRetryAfterMenu()
	{
		Die();
		Coins = 150;
		// A coin retry takes 100 coins, so 150 leaves 50, and shows the flash. The retry-after
		// menu appears between 0.3 and 0.4 s.
		Menu.RetryClick();
		Assert.Equal(50, Coins);
		Assert.True(Menu.retryBeforeFlash.activeSelf);
		Run(0.3f);
		Assert.False(Menu.retryAfterMenu.activeSelf);
		Run(0.1f);
		Assert.True(Menu.retryAfterMenu.activeSelf);
		Assert.False(AppSettings.IsRetryMenu);
		// Retrying marks the level as restarted.
		Menu.Retry();
		Assert.True(AppSettings.IsLevelRestarted);
	}

	[Fact]
	public void RetryForCoins_TooFewCoinsSpendAndShowNothing()
	{
		Die();
		// 99 coins is under the 100 needed, so nothing is spent or shown.
		Coins = 99;
		Menu.RetryClick();
		Run(0.5f);
		Assert.Equal(99, Coins);
		Assert.False(Menu.retryBeforeFlash.activeSelf || Menu.retryAfterMenu.activeSelf);
	}

	[Fact]
	public void RetryForVideo_WatchedVideoRewardsTheRetry()
	{
		Die();
		// The video stub plays and is counted in both video counters, and the RetryVideo flag is
		// cleared. The retry-after menu appears by 0.6 s.
		Menu.RetryClickVideo();
		Run(0.2f);
		Assert.Contains("Ad: rewarded video shown", Output);
		Assert.Equal(1, ObscuredPrefs.GetInt("VideosLastHour"));
		Assert.Equal(1, ObscuredPrefs.GetInt("videos_this_session"));
		Assert.False(AppSettings.RetryVideo);
		Run(0.4f);
		Assert.True(Menu.retryAfterMenu.activeSelf);
	}

	[Fact]
	public void RetryForVideo_NoAdLoadsOneAndShowsTheError()
	{
		Die();
		// With neither ad source ready, a retry loads an ad from the second one and shows the
		// error instead of counting a video. Hiding the error also clears retryClicked.
		UnityAdsHelper.ready = false;
		AppLovin.ready = false;
		Menu.RetryClickVideo();
		Run(0.5f);
		Assert.True(AppLovin.ready);
		Assert.True(Menu.RetryVideoError.activeSelf);
		Assert.Equal(0, ObscuredPrefs.GetInt("VideosLastHour"));
		Menu.HideRetryVideoError();
		Assert.False(Menu.RetryVideoError.activeSelf || Menu.retryClicked);
	}
}
