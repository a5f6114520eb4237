/*
 * Checks launch and restart: first-launch defaults, delayed sound settings, the interstitial after
 * a game, the console-driven Program entry, the random character, install tracking, and the reload
 * on restart that keeps the DontDestroy objects. Most tests seed ObscuredPrefs or AppSettings
 * flags before Launch, then read prefs, scene objects and the captured Output.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : SceneTest
{
	[Fact]
	public void Launch_FirstLaunchSetsDefaultsAndShowsTheMainMenu()
	{
		// Values stored before the first launch, here the skin and the zombie total, survive it,
		// while coins, character 0 and both sound switches get defaults.
		ObscuredPrefs.SetInt("currentSkin", 3);
		ObscuredPrefs.SetInt("ZombiesKilledTotal", 7);
		Launch();

		Assert.Equal(900, Coins);
		Assert.True(ObscuredPrefs.GetBool("0"));
		Assert.True(ObscuredPrefs.GetBool("music") && ObscuredPrefs.GetBool("sound"));
		Assert.Equal(7, GameStats.ZombiesKilledTotal);
		Assert.True(Find("MainMenu").activeSelf);
		Assert.True(Get<Animator>("GameIntro").HasTrigger("GameIntro"));
		Assert.True(Sound.menuTheme.isPlaying && !Sound.menuTheme.mute && !Sound.mutedSFX);
		Assert.Equal(3, AppSettings.ActualPlayerSkin);
		Assert.Equal("Player3", AppSettings.PlayerObject.name);
		Assert.True(Camera.main.transform.position.y > 0);
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("MAT MeasureSession", Output);
		Assert.True(Physics2D.GetIgnoreLayerCollision(8, 9) && Physics2D.GetIgnoreLayerCollision(10, 14));
		Assert.False(Find("MainMenu").transform.FindChild("EveryplayButton").gameObject.activeSelf);
		Assert.NotNull(Find("AchievementsButton"));
		// No ad is shown on a first launch.
		Assert.DoesNotContain("Ad:", Output);
	}

	[Fact]
	public void Launch_SavedSoundSettingsApplyAfterOneSecond()
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetBool("sound", false);
		ObscuredPrefs.SetBool("music", true);
		// Stored sound settings are not yet applied at 0.9 s but are by 1.1 s.
		Launch(0.9f);
		Assert.False(Sound.mutedSFX);
		Assert.False(Sound.menuTheme.isPlaying);
		Run(0.2f);
		Assert.True(Sound.mutedSFX && Sound.weatherEffect.mute);
		Assert.True(Sound.menuTheme.isPlaying);
	}

	/// <summary>
	/// An ad shows only when gamesToAd reaches 3 after an earlier game and no video was watched;
	/// showing it resets gamesToAd to 0, and WatchedVideoAlready is cleared in all three cases.
	/// </summary>
	[Theory]
	[InlineData(3f, false, true)]
	[InlineData(2.5f, false, false)]
	[InlineData(3f, true, false)]
	public void Launch_InterstitialAdAfterAGameWhenGamesToAdReachesThree(float gamesToAd, bool watchedVideo, bool shown)
	{
		ObscuredPrefs.SetFloat("gamesToAd", gamesToAd);
		AppSettings.IsNotFirstLaunch = true;
		AppSettings.WatchedVideoAlready = watchedVideo;
		Launch();
		Assert.Equal(shown, Output.Contains("Ad: video shown"));
		Assert.Equal(shown ? 0f : gamesToAd, ObscuredPrefs.GetFloat("gamesToAd"));
		Assert.False(AppSettings.WatchedVideoAlready);
	}

	[Fact]
	public void Launch_WithNoVideoReadyTheInterstitialResetsGamesToAd()
	{
		ObscuredPrefs.SetFloat("gamesToAd", 3f);
		AppSettings.IsNotFirstLaunch = true;
		// With no video ready, an interstitial takes its place and gamesToAd is still reset.
		UnityAdsHelper.ready = false;
		Launch();
		Assert.Contains("Ad: interstitial shown", Output);
		Assert.Equal(0f, ObscuredPrefs.GetFloat("gamesToAd"));
	}

	[Fact]
	public void Start_TypedLinesReachTheStatsPanelAndTheCameraAndThePrefsAreWrittenAtTheEnd()
	{
		// Each line names an object and a method, and wait 0.9 runs time; the shop visit from
		// ShowSkin is expected in the prefs only after EngineHost.Reset.
		Console.SetIn(new StringReader("MenuManager ShowOptionsMenu\nStats SetActive true\nMainCamera StartCenter\nwait 0.9\nMenuManager ShowSkin\n"));
		Program.Main(new string[0]);
		Assert.Contains("[stats] antidotes 0, zombies 0, coins 0, characters 1 / 41", Output);
		Assert.True(Camera.main.transform.position.y > 10f);
		EngineHost.Reset();
		Assert.Equal(1, ObscuredPrefs.GetInt("shop_visits_this_session"));
	}

	[Theory]
	[InlineData(new[] { 0, 1, 2, 3, 4 })]
	[InlineData(new[] { 0, 40 })]
	public void RandomCharacter_AtLaunchAnotherUnlockedCharacterBecomesThePlayer(int[] unlocked)
	{
		// Seed 5 fixes the draw, and the skin must be unlocked and not 0, so with only 0 and 40
		// unlocked it must be 40; the player object and death sound follow it.
		UnityEngine.Random.seed = 5;
		ObscuredPrefs.SetBool("RandomCharacter", true);
		foreach (int i in unlocked) ObscuredPrefs.SetBool(i.ToString(), true);
		Launch();
		int skin = AppSettings.ActualPlayerSkin;
		Assert.Contains(skin, unlocked);
		Assert.NotEqual(0, skin);
		Assert.Equal("Player" + skin, AppSettings.PlayerObject.name);
		Assert.Equal("Sounds/Characters/Death/" + skin + "_death", Sound.characterDeath.name);
	}

	[Fact]
	public void InstallTracking_ExistingUserAfterTheFirstLaunch()
	{
		Launch();
		Assert.Contains("MAT Init", Output);
		Assert.DoesNotContain("SetExistingUser", Output);
		// The existing-user call comes only after a restart, within a second of it.
		Menu.RestartGame();
		Run(1f);
		Assert.Contains("MAT SetExistingUser True", Output);
	}

	[Fact]
	public void Restart_ResetsFlagsAndReloadsTheSceneKeepingOneDontDestroyCopy()
	{
		Launch();
		GameObject keep = Find("DontDestroy"), keep2 = Find("DontDestroy2");
		MenuManagerScript oldMenu = Menu;
		StartRun();
		AppSettings.IsScore = true;
		Run(0.1f);
		AppSettings.IsGameOver = true;
		Run(0.1f);
		// Restart plays GameOutro on the old menu and keeps IsGameStarted until the reload; by 0.5
		// s the flags and score are cleared and the old menu is destroyed, which a destroyed
		// UnityEngine.Object shows by converting to false.
		Menu.RestartGame();
		Run(0.3f);
		Assert.True(oldMenu.gameIntroAnimator.HasTrigger("GameOutro"));
		Assert.True(AppSettings.IsGameStarted);
		Run(0.2f);
		Assert.False(AppSettings.IsGameStarted || AppSettings.IsGameOver || AppSettings.IsRetryMenu || AppSettings.IsLevelRestarted);
		Assert.Equal(0, (int)GameStats.CurrentScore);
		Assert.False(oldMenu);
		Assert.True(Menu && Find("MainMenu").activeSelf);
		// Both DontDestroy objects survive the reload as the same instances, and each static
		// Instance points at them.
		Run(0.1f);
		Assert.True(keep && keep2);
		Assert.Same(keep, Find("DontDestroy"));
		Assert.Same(keep.GetComponent<DontDestroy>(), DontDestroy.Instance);
		Assert.Same(keep2.GetComponent<DontDestroy2>(), DontDestroy2.Instance);
	}
}
