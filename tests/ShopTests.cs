/*
 * These tests cover browsing, selecting, buying and upgrading characters in ShopControllerScript.
 * OpenShop launches, opens the shop and keeps the component in the shop field for later calls.
 * Ownership and upgrades are read from bool prefs named by the character index or "isUpgraded"
 * plus the index. BillingStore's price and pays fields decide what the store stub reports.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
	ShopControllerScript shop;

	void OpenShop()
	{
		Launch();
		Menu.ShowSkin();
		shop = Get<ShopControllerScript>("Shop");
	}

	/// <summary>
	/// Returns the localized name of a character index, the same text the shop shows.
	/// </summary>
	static string Name(int character) { return LocalizationManager.GetTermTranslation("CHARACTER" + character); }

	[Fact]
	public void ShopBrowse_StepsShowNameSpecialAndLook()
	{
		// The price is set before launch so the shop's purchase helper picks it up when the shop
		// opens.
		BillingStore.price = "$0.99";
		ObscuredPrefs.SetBool("firstLaunchEver", true);
		ObscuredPrefs.SetBool("0", true);
		ObscuredPrefs.SetBool("2", true);
		ObscuredPrefs.SetBool("isUpgraded2", true);
		OpenShop();
		Assert.True(shop.gameObject.activeSelf && AppSettings.IsInShop);
		Assert.False(Menu.mainMenuCanvas.activeSelf);
		Assert.Equal(1, ObscuredPrefs.GetInt("shop_visits_this_session"));
		Assert.Equal("$0.99", Menu.mdiap.characterPrice);
		// After 1.1 s in the shop, the camera has settled at saturation 0 with desaturation off
		// and speed 2.
		Run(1.1f);
		Assert.Equal(0f, Camera.main.GetComponent<CameraDesaturate>().saturation);
		Assert.False(CameraDesaturate.desaturateCamera);
		Assert.Equal(2f, CameraDesaturate.speed);
		Assert.Equal(Name(0), shop.nameText.text);
		Assert.True(shop.newBadge.activeSelf);

		// Left of character 0 is the random slot. It hides the left arrow and the new badge and
		// shows select and the unlocked-count info.
		shop.LeftButton();
		Assert.Equal("RANDOM\nCHARACTER", shop.nameText.text);
		Assert.False(shop.left.activeSelf || shop.newBadge.activeSelf);
		Assert.True(shop.select.activeSelf && shop.charactersUnlockedInfo.activeSelf);

		// Two right steps return to character 1. Character 1 is not owned, so it shows getNow and
		// the gray material and no select or upgraded badge.
		shop.RightButton();
		shop.RightButton();
		Assert.Equal(Name(1), shop.nameText.text);
		Assert.Equal(LocalizationManager.GetTermTranslation("SPECIAL1"), shop.specialText.text);
		Assert.True(shop.getNow.activeSelf);
		Assert.False(shop.select.activeSelf || shop.upgradedBadge.activeSelf);
		Assert.Same(shop.grayScaleMaterial, shop.characterImageCenter.material);

		// Character 2 is owned and upgraded, so it shows select with both badges and no special
		// material.
		shop.RightButton();
		Assert.True(shop.select.activeSelf && shop.upgradedBadge.activeSelf && shop.newBadge.activeSelf);
		Assert.Null(shop.characterImageCenter.material);
	}

	[Fact]
	public void ShopBrowse_HoldingStopsAtTheLastAndTheFirstCharacter()
	{
		OpenShop();
		// Holding right for 8 s stops at index 40, the last character, and hides the right arrow.
		shop.RightButtonDown();
		Run(8f);
		Assert.Equal(Name(40), shop.nameText.text);
		Assert.False(shop.right.activeSelf);
		shop.RightButtonUp();
		// Holding left stops at character 0 rather than the random slot. One more tap reaches
		// random and hides the left arrow.
		shop.LeftButtonDown();
		Run(8f);
		Assert.Equal(Name(0), shop.nameText.text);
		shop.LeftButton();
		Assert.False(shop.left.activeSelf);
	}

	[Theory]
	[InlineData(500, 400, "CHARACTER6")]
	[InlineData(300, 400, "RANDOM CHARACTER")]
	public void ShopBrowse_SwipesStepOneCharacterPerFifteenPixelsUpToTheEdge(int fromX, int toX, string term)
	{
		OpenShop();
		EngineHost.Touch(new Vector2(fromX, 600));
		EngineHost.Frame();
		EngineHost.Touch(new Vector2(toX, 600));
		EngineHost.Frame();
		EngineHost.ReleaseTouch();
		Run(1.5f);
		Assert.Equal(LocalizationManager.GetTermTranslation(term), shop.nameText.text);
	}

	[Fact]
	public void SelectCharacter_OwnedOrRandomBecomesThePlayer()
	{
		OpenShop();
		// The flag is set after the shop opened, and selecting still accepts it. The player is
		// renamed within 0.1 s and the select sound plays.
		ObscuredPrefs.SetBool("1", true);
		shop.RightButton();
		shop.SelectButton();
		Assert.Equal(1, AppSettings.ActualPlayerSkin);
		Run(0.1f);
		Assert.Equal("Player1", AppSettings.PlayerObject.name);
		Assert.False(ObscuredPrefs.GetBool("RandomCharacter"));
		Assert.Equal("Sounds/Characters/Select/1_select", Sound.characterSelected.name);
		Assert.Contains("Sounds/Characters/Select/1_select", EngineHost.Played);

		// Two left steps reach the random slot. Only character 40 is flagged among the tested
		// ones, and seed 5 makes the random pick land on 40.
		shop.LeftButton();
		shop.LeftButton();
		ObscuredPrefs.SetBool("1", false);
		ObscuredPrefs.SetBool("40", true);
		UnityEngine.Random.seed = 5;
		shop.SelectButton();
		Assert.True(ObscuredPrefs.GetBool("RandomCharacter"));
		Assert.Equal(40, AppSettings.ActualPlayerSkin);

		// Leaving the shop saves the chosen skin and returns to the main menu. The shop object
		// deactivates by 0.3 s.
		Menu.SkinToMenu();
		Assert.Equal(AppSettings.ActualPlayerSkin, ObscuredPrefs.GetInt("currentSkin"));
		Assert.True(Menu.mainMenuCanvas.activeSelf);
		Assert.False(AppSettings.IsInShop);
		Run(0.3f);
		Assert.False(shop.gameObject.activeSelf);
	}

	[Fact]
	public void SelectCharacter_GameOverToSkinReloadsIntoTheShop()
	{
		ObscuredPrefs.SetInt("gamesplayed", 1);
		Launch();
		AppSettings.IsGameOver = true;
		Run(0.1f);
		// From game over, this reloads into the shop and clears the game-over flag.
		Menu.GameOverToSkin();
		Run(0.2f);
		Assert.True(Find("Shop") != null && AppSettings.IsInShop);
		Assert.False(AppSettings.IsGameOver);
	}

	[Fact]
	public void Buy_UnpaidPurchaseLeavesTheCharacterLocked()
	{
		OpenShop();
		shop.RightButton();
		// With the stub not paying, the purchase prints an unpaid line as the last output, and
		// character 1 stays locked.
		shop.GetNowButton();
		Assert.EndsWith("character1 unpaid", Output.Trim());
		Assert.False(ObscuredPrefs.GetBool("1"));
		Run(0.1f);
		Assert.True(shop.getNow.activeSelf);
	}

	[Fact]
	public void Buy_PaidPurchaseUnlocksAndRedrawsTheShop()
	{
		OpenShop();
		shop.RightButton();
		shop.RightButton();
		// A paying store unlocks character 2. The next redraw shows select and clears RefreshShop.
		BillingStore.pays = true;
		shop.GetNowButton();
		Assert.True(ObscuredPrefs.GetBool("2"));
		Run(0.1f);
		Assert.True(shop.select.activeSelf);
		Assert.False(shop.getNow.activeSelf || AppSettings.RefreshShop);
	}

	[Fact]
	public void Buy_GetNowShowsTheLockedButtonUntilTheStoreGivesAPrice()
	{
		OpenShop();
		shop.RightButton();
		GetNowPrice getNow = shop.getNow.GetComponent<GetNowPrice>();
		// Without a price from the store, the getNow button is locked and cannot be pressed.
		Run(0.1f);
		Assert.False(getNow.GetComponent<Button>().interactable);
		Assert.True(getNow.lockedIcon.activeSelf);
		BillingStore.price = "$1.99";
		// Once a price is fetched, the button shows it and unlocks within 1.1 s.
		Menu.mdiap.GetPriceInfo();
		Run(1.1f);
		Assert.Equal("$1.99", getNow.priceText.text);
		Assert.True(getNow.GetComponent<Button>().interactable);
		Assert.False(getNow.lockedIcon.activeSelf);
	}

	[Fact]
	public void Upgrade_SpendsFourThousandAndMarksTheCharacter()
	{
		OpenShop();
		// An upgrade costs 4000, so 4500 leaves 500. It marks the character, counts the upgrade
		// and logs the event.
		Coins = 4500;
		shop.ShowUpgradePopUp();
		Assert.True(shop.upgradePopUp.activeSelf);
		Assert.True(shop.upgradeSuperMovePopUp.GetComponent<Button>().interactable);
		Run(0.1f);
		Assert.Equal(Name(0), shop.upgradePopUpName.text);
		shop.UpgradeHero();
		Assert.Equal(500, Coins);
		Assert.True(ObscuredPrefs.GetBool("isUpgraded0"));
		Assert.Equal(1, GameStats.HeroesUpgraded);
		Assert.Contains("CustomEvent Upgrading_Hero: games_played=0, games_since_last_upgrade=0, unlocked_characters=1, upgraded_characters=1", Output);
		// The pop-up closes by 0.3 s. Reopening it on an upgraded character shows the super-move
		// pop-up.
		Run(0.3f);
		Assert.False(shop.upgradePopUp.activeSelf);
		Assert.True(shop.upgradedBadge.activeSelf);
		shop.ShowUpgradePopUp();
		Assert.True(shop.upgradeSuperMovePopUp.activeSelf);
	}

	[Fact]
	public void Upgrade_TooFewCoinsChangeNothing()
	{
		OpenShop();
		// With one coin under the price, the button is not interactable and UpgradeHero changes
		// nothing.
		Coins = 3999;
		shop.ShowUpgradePopUp();
		Assert.False(shop.upgradeSuperMovePopUp.GetComponent<Button>().interactable);
		shop.UpgradeHero();
		Assert.Equal(3999, Coins);
		Assert.False(ObscuredPrefs.GetBool("isUpgraded0"));
		Assert.Equal(0, GameStats.HeroesUpgraded);
		Assert.DoesNotContain("Upgrading_Hero", Output);
	}
}
