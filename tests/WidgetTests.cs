/*
 * These tests check the blinking buttons and stars, the shop button's blink rules, the coin
 * counter layout, the TopUI specials, the sound manager's effect limits, delays, pitches and music
 * volume, and the input mapper in the tools scene. Most tests launch the game scene first; the
 * mapper test loads the tools scene instead. Blink timings are read by running fixed spans from a
 * short launch.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : SceneTest
{
	[Fact]
	public void Widgets_BlinkButtonObjectAndEveryplayButton()
	{
		// The launch is cut to 0.1 s so blink timings can be measured from the start. At 0.45 s
		// there is no sprite and the stars are on. At 0.6 s the blink sprite shows and the stars
		// are off. At 1.15 s the normal sprite is back and the stars are on.
		Launch(0.1f);
		BlinkButton play = Get<BlinkButton>("PlayBlink");
		Image image = play.GetComponent<Image>();
		GameObject stars = Get<BlinkObject>("Stars").starsContainer;
		Run(0.35f);
		Assert.Null(image.sprite);
		Assert.True(stars.activeSelf);
		Run(0.15f);
		Assert.Same(play.blinkSprite, image.sprite);
		Assert.False(stars.activeSelf);
		Run(0.55f);
		Assert.Same(play.normalSprite, image.sprite);
		Assert.True(stars.activeSelf);

		AppSettings.IsGameStarted = true;
		Run(0.1f);
		// The Everyplay button is inactive, so it is reached through its parent and activated by
		// hand. It shows the blink sprite only while recording.
		BlinkEveryplayButton everyplay = Find("MainMenu").transform.FindChild("EveryplayButton").GetComponent<BlinkEveryplayButton>();
		everyplay.gameObject.SetActive(true);
		Run(0.6f);
		Assert.Same(everyplay.normalSprite, everyplay.GetComponent<Image>().sprite);
		Everyplay.recording = true;
		Run(0.6f);
		Assert.Same(everyplay.blinkSprite, everyplay.GetComponent<Image>().sprite);
	}

	[Theory]
	[InlineData(1, false, false, 0, true)]
	[InlineData(1, true, false, 0, false)]
	[InlineData(0, false, true, 1, true)]
	[InlineData(0, false, true, 0, false)]
	public void Widgets_ShopButtonBlinksForAnUnseenClawUseOrANewCharacter(int clawUses, bool acknowledged, bool newCharacter, int games, bool blinks)
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetInt("ClawMachineUses", clawUses);
		ObscuredPrefs.SetBool("ShopClawBlink", acknowledged);
		ObscuredPrefs.SetBool("7", newCharacter);
		ObscuredPrefs.SetInt("gamesplayed", games);
		Launch(0.6f);
		BlinkShopButton button = Get<BlinkShopButton>("ShopButton");
		Assert.Equal(blinks, button.GetComponent<Image>().sprite == button.blinkSprite);
	}

	[Fact]
	public void Widgets_ShopButtonStopsBlinkingOnceNoNewCharacterIsLeft()
	{
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetInt("ClawMachineUses", 1);
		ObscuredPrefs.SetBool("7", true);
		Launch(0.1f);
		BlinkShopButton button = Get<BlinkShopButton>("ShopButton");
		// With character 7 not yet played, the check leaves ShopClawBlink false. Once the
		// character has been played, the check sets the flag and the sprite stops changing.
		button.CheckForBlinking();
		Assert.False(ObscuredPrefs.GetBool("ShopClawBlink"));
		ObscuredPrefs.SetInt("played_as_7", 1);
		button.CheckForBlinking();
		Assert.True(ObscuredPrefs.GetBool("ShopClawBlink"));
		Image image = button.GetComponent<Image>();
		Sprite shown = image.sprite;
		Run(1f);
		Assert.Same(shown, image.sprite);
	}

	[Fact]
	public void Widgets_CoinCounterCenteredIconAndClickSound()
	{
		Launch();
		// Five digits put the coin icon at -60 and two digits put it at -30.
		Coins = 12345;
		Run(0.1f);
		Assert.Equal("12345", Get<Text>("Coins").text);
		Assert.Equal(-60f, Get<RectTransform>("CoinIcon").anchoredPosition.x);
		Coins = 42;
		Run(0.1f);
		Assert.Equal(-30f, Get<RectTransform>("CoinIcon").anchoredPosition.x);
		Get<Button>("OptionsButton").onClick.Invoke();
		Assert.Contains("buttonClick", EngineHost.Played);
	}

	[Fact]
	public void Widgets_TopUIShowsTheUpgradedSpecialDuringARun()
	{
		ObscuredPrefs.SetBool("isUpgraded0", true);
		Launch();
		TopUIController top = Get<TopUIController>("TopUI");
		Assert.True(top.special2.activeSelf);
		Assert.False(top.special3.activeSelf);
		Assert.True(SpecialController.IsPlayerUpgraded);
		Assert.False(top.special2.GetComponent<Image>().enabled);
		StartRun();
		Assert.True(top.special2.GetComponent<Image>().enabled);
		Assert.False(top.best.activeSelf);
	}

	[Fact]
	public void Sounds_EffectsUnlessMutedWithTheirTimingAndPitch()
	{
		Launch();
		EngineHost.Played.Clear();
		// Seven quick calls play only five run-by sounds. After 1.1 s one more can play.
		for (int i = 0; i < 7; i++) Sound.PlayZombieRunby();
		Assert.Equal(5, EngineHost.Played.FindAll(c => c.StartsWith("zombieRunby")).Count);
		Run(1.1f);
		Sound.PlayZombieRunby();
		Assert.Equal(6, EngineHost.Played.FindAll(c => c.StartsWith("zombieRunby")).Count);

		// The death sound starts between 0.4 and 0.6 s after the call.
		Sound.PlayCharacterDeath();
		Run(0.4f);
		Assert.DoesNotContain("characterDeath", EngineHost.Played);
		Run(0.2f);
		Assert.Contains("characterDeath", EngineHost.Played);

		// The intro plays at once, and the main super-move sound follows on the next frame.
		Sound.PlaySuperMoveIntro();
		Assert.Equal("superMovesIntro", EngineHost.Played[EngineHost.Played.Count - 1]);
		EngineHost.Frame();
		Assert.Equal("superMoves", EngineHost.Played[EngineHost.Played.Count - 1]);

		// With two boings pending, the temporary coin audio plays at pitch 0.5.
		BoingCoins.Boing = 2;
		Sound.PlayCoinBoing();
		Assert.Equal(0.5f, Find("TempAudio").GetComponent<AudioSource>().pitch);

		// Muting SFX stops all three effects from playing.
		Sound.MuteSFX();
		EngineHost.Played.Clear();
		Sound.PlayButtonClick();
		Sound.PlayScore();
		Sound.PlayCoinBoing();
		Assert.Empty(EngineHost.Played);
	}

	[Fact]
	public void Sounds_MusicLoweredInARunAndFurtherInASpecial()
	{
		Launch();
		Assert.Equal(1f, Sound.menuTheme.volume);
		StartRun();
		// The menu theme drops from 1 to 0.3 for a run and to 0.1 once a special is on.
		Assert.Equal(0.3f, Sound.menuTheme.volume);
		SpecialController.IsSpecialEnabled = true;
		EngineHost.Frame();
		Assert.Equal(0.1f, Sound.menuTheme.volume);
	}

	[Fact]
	public void InputMapper_ShowsTheLastKeyPressedOrAxisMoved()
	{
		// The tools scene is loaded directly. The mapper shows the last key pressed, then the last
		// axis moved with its value.
		ToolsScene.Load();
		var mapper = Get<Reign.Tools.InputMapper>("InputMapper");
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal("Key/Button pressed Escape", mapper.InputText.text);
		EngineHost.SetAxis("Axis3", -0.75f);
		EngineHost.Frame();
		Assert.Equal("Axis 3 of value -0.75", mapper.InputText.text);
	}
}
