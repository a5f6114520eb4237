/*
 * These tests drive MenuManagerScript and SoundManagerScript through the options, stats, gift,
 * Everyplay, claw and escape screens, the back key and sharing. Console output is captured by
 * SceneTest. Analytics events and Android intents are therefore checked as text in Output. Sound
 * settings are muted in one launch and read back after EngineHost.Reset and a second Launch.
 */
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void Options_ToggleSendOptionsQuitAndSaveSoundSettings()
	{
		Launch();
		Menu.ShowOptionsMenu();
		Assert.True(Menu.optionsCanvas.activeSelf && Menu.optionsAnimator.HasTrigger("Intro"));
		// Showing the options menu while it is open closes it. The canvas deactivates once 0.3 s
		// of outro have passed.
		Menu.ShowOptionsMenu();
		Run(0.3f);
		Assert.False(Menu.optionsCanvas.activeSelf);
		Menu.ShowOptionsMenu();
		// Hiding the menu logs an Options_Quit event with the current language, stats visit and
		// sound flags.
		Menu.HideOptionsMenu();
		Assert.Contains("CustomEvent Options_Quit: current_language=English, did_visit_stats=False", Output);
		Assert.Contains("is_music_enabled=True, is_sound_enabled=True", Output);

		// Each call is followed by a check of the weather effect, because its mute is switched by
		// both the SFX calls and the music calls.
		Sound.MuteSFX();
		Assert.True(Sound.mutedSFX && Sound.audio.mute && Sound.weatherEffect.mute);
		Sound.MuteMusic();
		Assert.True(Sound.menuTheme.mute && Sound.weatherEffect.mute);
		Sound.UnMuteSFX();
		Assert.False(Sound.weatherEffect.mute);
		Sound.UnMuteMusic();
		Assert.True(Sound.weatherEffect.mute);
		Sound.MuteMusic();

		// After reset and relaunch, music is muted again and SFX is not. This is the last state
		// each setting was left in.
		EngineHost.Reset();
		Launch();
		Assert.True(Sound.mutedMusic && Sound.menuTheme.mute);
		Assert.False(Sound.mutedSFX);
	}

	[Fact]
	public void Options_StatsPanelShowsTotalsAndUnlockedCharacters()
	{
		ObscuredPrefs.SetInt("total", 12);
		ObscuredPrefs.SetInt("ZombiesKilledTotal", 30);
		ObscuredPrefs.SetInt("CoinsEarnedTotal", 500);
		// Only the "3" flag is set, yet the panel counts two of 41 characters as unlocked.
		ObscuredPrefs.SetBool("3", true);
		Launch();
		Menu.ShowOptionsMenu();
		StatsOptionsUpdate stats = Menu.optionsCanvas.transform.FindChild("Stats").GetComponent<StatsOptionsUpdate>();
		// The panel is activated by hand before its texts are read.
		stats.gameObject.SetActive(true);
		Assert.Equal("12", stats.totalAntidotes.text);
		Assert.Equal("30", stats.totalZombies.text);
		Assert.Equal("500", stats.totalCoins.text);
		Assert.Equal("2 / 41", stats.charactersUnlocked.text);
		Menu.HideOptionsMenu();
		// Having opened the stats panel turns did_visit_stats true in the quit event.
		Assert.Contains("did_visit_stats=True", Output);
	}

	[Fact]
	public void Menus_GiftEveryplayAndClawShowAndHide()
	{
		Launch();
		Menu.ShowEveryplayMenu();
		Assert.True(Menu.everyplayCanvas.activeSelf && Menu.everyplayAnimator.HasTrigger("Intro"));
		// The second show call plays Outro, and the canvas is gone after 0.3 s. HideEveryplayMenu
		// closes it with no wait.
		Menu.ShowEveryplayMenu();
		Assert.True(Menu.everyplayAnimator.HasTrigger("Outro"));
		Run(0.3f);
		Assert.False(Menu.everyplayCanvas.activeSelf);
		Menu.ShowEveryplayMenu();
		Menu.HideEveryplayMenu();
		Assert.False(Menu.everyplayCanvas.activeSelf);
		// The gift screen hides the main menu and the tutorial. Hiding it plays Outro and brings
		// the main menu back at once.
		Menu.ShowGiftMenu();
		Assert.True(Menu.giftCanvas.activeSelf);
		Assert.False(Menu.mainMenuCanvas.activeSelf || Menu.tutorialAnim.activeSelf);
		Menu.HideGiftMenu();
		Assert.True(Menu.giftAnimator.HasTrigger("Outro") && Menu.mainMenuCanvas.activeSelf);
		Menu.ShowClawMachine();
		Assert.True(Menu.clawMachineCanvas.activeSelf);
		Menu.HideClawMachine();
		Assert.False(Menu.clawMachineCanvas.activeSelf);
	}

	/// <summary>Presses the back key and holds it for the given seconds after the first frame.</summary>
	void Back(float held = 0f)
	{
		// The key is pressed, one frame is run so the press is seen, and then it is held for the
		// given seconds.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Run(held);
		EngineHost.ReleaseKey(KeyCode.Escape);
	}

	[Theory]
	[InlineData("gameover")]
	[InlineData("shop")]
	[InlineData("options")]
	[InlineData("claw")]
	public void Back_ActsOnTheOpenScreenFirst(string screen)
	{
		// One game played is saved before launch for every screen in this theory.
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		if (screen == "gameover") AppSettings.IsGameOver = true;
		if (screen == "shop") Menu.ShowSkin();
		if (screen == "options") Menu.ShowOptionsMenu();
		// The claw case opens the shop on top of the claw machine.
		if (screen == "claw") { Menu.ShowClawMachine(); Menu.ShowSkin(); }
		Run(0.1f);
		// Holding for 0.35 s stays under the hold-to-quit time; the next test shows the quit only
		// happens between 0.4 and 0.6 s.
		Back(0.35f);
		// Back closes the open screen instead of opening the escape dialog or quitting. The claw
		// case leaves the shop open. Options logs exactly one quit event, counted by splitting
		// Output on the event name.
		Assert.False(Menu.escapeCanvas.activeSelf || EngineHost.QuitRequested);
		Assert.Equal(screen == "gameover", Menu.gameIntroAnimator.HasTrigger("GameOutro"));
		Assert.Equal(screen == "claw", AppSettings.IsInShop);
		Assert.Equal(screen == "options" ? 1 : 0, Output.Split("CustomEvent Options_Quit").Length - 1);
	}

	[Fact]
	public void Back_OpensTheEscapeDialogAndHoldingItQuits()
	{
		Launch();
		// With no screen open, back opens the escape dialog, pauses the game and sets timeScale to
		// 0. HideEscape undoes all three.
		Back();
		Assert.True(Menu.escapeCanvas.activeSelf && AppSettings.IsGamePaused);
		Assert.Equal(0f, Time.timeScale);
		Menu.HideEscape();
		Assert.False(Menu.escapeCanvas.activeSelf || AppSettings.IsGamePaused);
		Assert.Equal(1f, Time.timeScale);

		// The key is held: no quit at 0.4 s, but a quit by 0.6 s.
		EngineHost.PressKey(KeyCode.Escape);
		Run(0.4f);
		Assert.False(EngineHost.QuitRequested);
		Run(0.2f);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void Share_SavesAPngAndSharesTheScore()
	{
		Launch();
		// The score is set so the share text can name it.
		GameStats.CurrentScore = 3;
		Get<MDShare>("Share").ShareActivityView();
		Run(0.2f);
		// Each test has its own empty data folder, so exactly one png there means the share wrote
		// one.
		string[] files = Directory.GetFiles(Application.persistentDataPath, "*.png");
		Assert.Single(files);
		byte[] png = File.ReadAllBytes(files[0]);
		// The file's first eight bytes must equal this fixed signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
		// The SEND intent carries the saved file as a file URI under the "SHARE IT!" chooser.
		Assert.Contains("startActivity chooser \"SHARE IT!\" intent action=android.intent.action.SEND type=image/png extras: android.intent.extra.STREAM=file://" + files[0], Output);
		Assert.Contains("android.intent.extra.TEXT=I delivered 3 antidotes", Output);
	}

	[Fact]
	public void Share_ClawShareNamesTheRewardCharacter()
	{
		Launch();
		// The reward ID picks which localized character name goes into the claw share text.
		MDShare.rewardID = 4;
		Get<MDShare>("Share").ShareActivityViewClaw();
		Run(0.2f);
		Assert.Contains("I just got " + LocalizationManager.GetTermTranslation("CHARACTER4") + " in", Output);
	}
}
