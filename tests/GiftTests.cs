/*
 * Checks the three gift sources. The claw machine costs 500 coins, shows its reward after about
 * nine and a half seconds, and draws from a pool chosen by the gifts opened. The gift box gives
 * fixed or still-locked characters first. The piggy flag pays coins once, then waits for a time
 * that grows with the gifts opened, counts that time down and slides in after games.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GiftTests : SceneTest
{
	/// <summary>
	/// Reward IDs a first claw-machine use is expected to give.
	/// </summary>
	static readonly int[] shooters = { 3, 5, 6, 14, 18, 23, 24, 36 };

	/// <summary>
	/// Sets the coins, opens the machine and runs a tenth of a second so it is in place before its
	/// script is fetched.
	/// </summary>
	ClawMachineScript OpenClaw(int coins)
	{
		Coins = coins;
		Menu.ShowClawMachine();
		Run(0.1f);
		return Get<ClawMachineScript>("ClawMachine");
	}

	[Fact]
	public void ClawMachine_SpendsFiveHundredAndRevealsAShooterFirst()
	{
		ObscuredPrefs.SetBool("isUpgraded3", true);
		Launch();
		ClawMachineScript claw = OpenClaw(600);
		claw.TryAgain();
		Run(0.3f);
		// 600 − 500 leaves 100, and the use count and gifts-opened count each rise by one.
		Assert.Equal(100, Coins);
		Assert.Equal(1, ObscuredPrefs.GetInt("ClawMachineUses"));
		Assert.Equal(1, ObscuredPrefs.GetInt("giftsOpenned"));
		// The reward screen is still hidden at 9.5 s and is shown by 9.8 s.
		Run(9.2f);
		Assert.False(claw.rewardScreen.activeSelf);
		Run(0.3f);
		int reward = MDShare.rewardID;
		Assert.Contains(reward, shooters);
		Assert.True(claw.rewardScreen.activeSelf && claw.newBadge.activeSelf);
		Assert.True(ObscuredPrefs.GetBool(reward.ToString()));
		Assert.Equal(LocalizationManager.GetTermTranslation("CHARACTER" + reward), claw.characterName.text);
		Assert.Equal(LocalizationManager.GetTermTranslation("SPECIAL" + reward), claw.specialMoveName.text);
		Assert.Equal("YOU GOT", claw.titleText1.text);
		// The two unlocked characters are the default 0 and the reward, and the one upgraded
		// character is 3, seeded above.
		Assert.Contains("CustomEvent Claw_Machine: unlocked_characters=2, upgraded_characters=1, claw_machine_uses=1", Output);
		Assert.Contains("did_get_new=True", Output);

		claw.RetryAnimation();
		Assert.False(claw.rewardScreen.activeSelf);
		Assert.True(claw.machineBase.activeSelf && claw.startButton.interactable);
		claw.SetPlayerToReward();
		Assert.Equal(reward, ObscuredPrefs.GetInt("currentSkin"));
		Menu.HideClawMachine();
		Menu.ShowClawMachine();
		// Reopening with 100 coins left leaves try-again disabled, and topping up to exactly 500
		// allows a second use.
		Assert.False(Get<Button>("ClawTryAgain").interactable);
		Coins = 500;
		claw.TryAgain();
		Run(10f);
		Assert.Contains("claw_machine_uses=2", Output);
	}

	[Fact]
	public void ClawMachine_TooFewCoinsDoNothing()
	{
		Launch();
		ClawMachineScript claw = OpenClaw(499);
		Assert.False(Get<Button>("ClawTryAgain").interactable);
		claw.TryAgain();
		Run(10f);
		Assert.True(claw.closeButton.interactable && claw.startButton.interactable);
		Assert.Equal(499, Coins);
		Assert.Equal(0, ObscuredPrefs.GetInt("ClawMachineUses"));
		Assert.False(claw.rewardScreen.activeSelf);
		Assert.DoesNotContain("Claw_Machine", Output);
	}

	/// <summary>
	/// After one gift the reward comes from the first list and after two from the second, while
	/// from three on any ID from 1 to 40 passes; each try raises giftsOpenned, so it is set back
	/// before the next seed.
	/// </summary>
	[Theory]
	[InlineData(1, new[] { 1, 4, 7, 8, 10, 11, 12, 15, 16, 20, 25 })]
	[InlineData(2, new[] { 9, 13, 17, 21, 22, 26, 27, 28, 29, 30 })]
	[InlineData(3, null)]
	public void ClawMachine_PoolFollowsTheUseCount(int used, int[] pool)
	{
		ObscuredPrefs.SetInt("giftsOpenned", used);
		Launch();
		for (int seed = 0; seed < 5; seed++)
		{
			UnityEngine.Random.seed = seed;
			OpenClaw(1000).TryAgain();
			Run(10f);
			if (pool == null) Assert.InRange(MDShare.rewardID, 1, 40);
			else Assert.Contains(MDShare.rewardID, pool);
			ObscuredPrefs.SetInt("giftsOpenned", used);
		}
	}

	[Fact]
	public void GiftBox_FirstGiftIsCharacterFifteen()
	{
		Launch();
		Menu.ShowGiftMenu();
		Assert.True(Menu.giftCanvas.activeSelf && AppSettings.IsInGift);
		GiftController gift = Get<GiftController>("Gift");
		gift.OpenGift();
		// On a first launch the 900 starting coins less 500 leave 400, and the first gift is
		// character 15.
		Assert.Equal(400, Coins);
		Assert.Equal(1, ObscuredPrefs.GetInt("giftsOpenned"));
		Assert.True(ObscuredPrefs.GetBool("15"));
		Assert.True(gift.OpenUI.activeSelf);
		Assert.Same(gift.characterReward[15], gift.rewardImage.sprite);
		Assert.NotEmpty(gift.characterName.text);
		gift.SelectCharacter();
		Assert.Equal(15, AppSettings.ActualPlayerSkin);
		Menu.HideGiftMenu();
		Run(0.3f);
		Assert.False(Menu.giftCanvas.activeSelf || AppSettings.IsInGift);
		Assert.True(Menu.mainMenuCanvas.activeSelf);
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(2, false)]
	[InlineData(4, false)]
	public void GiftBox_NextThreeGiftsAreALockedCharacterLaterAny(int opened, bool onlyLocked)
	{
		ObscuredPrefs.SetInt("giftsOpenned", opened);
		// Marks characters 1 to 18 unlocked, leaving out 5 when onlyLocked, so after two gifts the
		// reward must be 5; with nothing locked, or after four gifts, any of 1 to 18 passes.
		for (int i = 1; i < 19; i++) ObscuredPrefs.SetBool(i.ToString(), i != 5 || !onlyLocked);
		Launch();
		Menu.ShowGiftMenu();
		GiftController gift = Get<GiftController>("Gift");
		gift.OpenGift();
		gift.SelectCharacter();
		if (onlyLocked) Assert.Equal(5, AppSettings.ActualPlayerSkin);
		else Assert.InRange(AppSettings.ActualPlayerSkin, 1, 18);
		Assert.Equal(opened + 1, ObscuredPrefs.GetInt("giftsOpenned"));
	}

	[Fact]
	public void PiggyGift_OpensOncePaysOnceAndCountsDown()
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		GiftFlagController flag = Get<GiftFlagController>("PiggyFlag");
		Assert.True(flag.flagButton.interactable);
		Assert.False(flag.GetComponent<Animator>().HasTrigger("SlideIn"));
		Run(0.6f);
		Assert.True(flag.GetComponent<Animator>().HasTrigger("SlideIn"));

		flag.OpenGift();
		Assert.Equal(1, ObscuredPrefs.GetInt("gifts_openned"));
		double minutes = (DateTime.Parse(ObscuredPrefs.GetString("next_gift_date")) - DateTime.Now).TotalMinutes;
		Assert.InRange(minutes, 4.9, 5.0);
		Assert.Single(LocalNotifications.Scheduled);
		Assert.False(flag.flagButton.interactable);
		int reward = int.Parse(flag.rewardText.text);
		// Sent twice, ApplyReward must still pay only once: 900 + reward.
		flag.SendMessage("ApplyReward");
		flag.SendMessage("ApplyReward");
		Assert.Equal(900 + reward, Coins);
		Assert.Equal(reward, GameStats.CoinsEarnedTotal);

		Run(1f);
		string shown = flag.timeRemainingText.text;
		Run(1f);
		// The countdown reads a zero, a colon or space, then 04 or 05, and two readings a second
		// apart differ only in that separator.
		Assert.Matches("^0[: ]0[45]$", shown);
		Assert.NotEqual(shown, flag.timeRemainingText.text);
		Assert.Equal(shown.Replace(':', ' '), flag.timeRemainingText.text.Replace(':', ' '));
	}

	[Fact]
	public void PiggyGift_DateSavedUnderOneCultureReadsUnderAnother()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// th-TH formats dates with the Thai Buddhist calendar by default, so the date saved
			// here must still read correctly after relaunching under en-US; the culture is
			// restored before the asserts.
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			Launch();
			Get<GiftFlagController>("PiggyFlag").OpenGift();
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Launch();
		}
		finally { CultureInfo.CurrentCulture = culture; }
		GiftFlagController flag = Get<GiftFlagController>("PiggyFlag");
		Assert.False(flag.flagButton.interactable);
		Assert.Matches("^0[: ]0[45]$", flag.timeRemainingText.text);
	}

	/// <summary>
	/// The wait is 5, 30 and 120 minutes for zero, one and two gifts opened, and 360 for three and
	/// for six, checked to within 0.1 minute below the full value.
	/// </summary>
	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 30)]
	[InlineData(2, 120)]
	[InlineData(3, 360)]
	[InlineData(6, 360)]
	public void PiggyGift_WaitGrowsWithTheGiftsOpened(int opened, int minutes)
	{
		ObscuredPrefs.SetInt("gifts_openned", opened);
		Launch();
		Get<GiftFlagController>("PiggyFlag").OpenGift();
		double wait = (DateTime.Parse(ObscuredPrefs.GetString("next_gift_date")) - DateTime.Now).TotalMinutes;
		Assert.InRange(wait, minutes - 0.1, minutes);
	}

	[Fact]
	public void PiggyGift_RewardIsFiftyToTwoHundredFiftyOrFourTimesOnALuckySeed()
	{
		Launch();
		GiftFlagController flag = Get<GiftFlagController>("PiggyFlag");
		for (int seed = 0; seed < 200; seed++)
		{
			UnityEngine.Random.seed = seed;
			flag.OpenGift();
			int reward = int.Parse(flag.rewardText.text);
			// A normal reward is a multiple of 10 from 50 to 250, and a lucky one is four times
			// that: a multiple of 40 from 200 to 1000.
			Assert.True(reward % 10 == 0 && (reward >= 50 && reward <= 250 || reward % 40 == 0 && reward >= 200 && reward <= 1000), "reward " + reward);
		}
	}

	/// <summary>
	/// With no game played the flag does not slide in; after one game it slides in when a gift is
	/// available, and otherwise it does on game 5 but not game 6; the sprite shows availability.
	/// </summary>
	[Theory]
	[InlineData(0, true, false)]
	[InlineData(1, true, true)]
	[InlineData(5, false, true)]
	[InlineData(6, false, false)]
	public void PiggyGift_SlidesInWhenAvailableAfterAGameElseEveryFifthGame(int games, bool available, bool slidesIn)
	{
		ObscuredPrefs.SetInt("gamesplayed", games);
		// Saved with DateTime.ToString in the current culture, thirty minutes ahead, so no gift is
		// available yet.
		if (!available) ObscuredPrefs.SetString("next_gift_date", DateTime.Now.AddMinutes(30).ToString());
		Launch(2.5f);
		GiftFlagController flag = Get<GiftFlagController>("PiggyFlag");
		Assert.Equal(slidesIn, flag.GetComponent<Animator>().HasTrigger("SlideIn"));
		Assert.Same(available ? flag.piggyActive : flag.piggyDisabled, flag.GetComponent<Image>().sprite);
	}
}
