/*
 * Drives a character-selection carousel around one selected index, which runs from -1 (a
 * random-pick slot) to the last character index. Around that index it redraws five preview images,
 * the name and special texts, and the lock and upgrade widgets. Arrow taps, held arrows
 * (ProcessQuickScroll) and touch drags (ProcessSwipe feeding SwipeChangeCharacter) all move the
 * index one step at a time through LeftButton and RightButton, and each step repaints the whole
 * view. Unlock, upgrade, "played as" and random-pick state are read from ObscuredPrefs under keys
 * built from the index. RefreshShop picks up changes to them by stepping away and back. Selecting,
 * buying and upgrading hand off to playerSpawnerScript, mdIAP, and the coin and analytics updates.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class ShopControllerScript : MonoBehaviour 
{
	public PlayerSpawnerScript playerSpawnerScript;
	public MDIAP mdIAP;
	/// <summary>
	/// Highest valid character index, one less than AppSettings.CharactersAmount; the right arrow
	/// and right-hand previews are hidden once the index reaches it.
	/// </summary>
	int charactersAmount = AppSettings.CharactersAmount - 1; 
	public GameObject left, right, select, getNow, newBadge;
	public Text nameText, specialText;
	public Animator characterAnimator;
	public Image characterImageCenter, characterImageLeft, characterImageRight, characterImageLeftLeft, characterImageRightRight;
	public Sprite[] charactersFront;
	public Sprite randomSprite;
	public GameObject superMove, superMoveVariable, upgradedBadge, upgradeSuperMove, charactersUnlockedInfo;
	public GameObject upgradePopUp;
	public Text upgradePopUpName;
	public GameObject upgradeSuperMovePopUp;
	public Image spotlight;
	public Color spotlightColorNormal, spotlightColorUpgraded, spotlightColorTransparent;
	public Color characterColorNormal, characterColorLocked;
	public Material grayScaleMaterial;
	public Sprite buttonNormal, buttonLocked;
	public GameObject upgradedParticles;
	public Animator upgradeAnimator;

	/// <summary>
	/// Selected carousel index; -1 is the random-pick slot shown with randomSprite, and 0 to
	/// charactersAmount index charactersFront, names and specials.
	/// </summary>
	int currentCharacter = 0;
	/// <summary>
	/// Divides the 0.5 s hold-repeat interval; it starts at 1, is reset to 2 by either button-up
	/// handler, and grows to at most 4 while an arrow stays held.
	/// </summary>
	float scrollSpeed = 1f;
	bool leftButtonDown;
	bool rightButtonDown;
	float buttonDownTimer = 0f;
	/// <summary>
	/// True only inside RefreshShop, so the two redraw steps it makes play no click sound.
	/// </summary>
	bool isRefreshing = false;
	/// <summary>
	/// Reference point for horizontal drag distance; during slow drags it is moved to the current
	/// finger position, so distance is measured from there.
	/// </summary>
	Vector2 startPos;
	/// <summary>
	/// Horizontal drag strength in pixels; SwipeChangeCharacter turns it into a jump count at one
	/// jump per 15 units, and it keeps its last value between swipes.
	/// </summary>
	float swipePower = 0f;
	float jumpTimer = 0f;
	/// <summary>
	/// Vertical threshold in pixels; passing it only logs, it never changes the selection.
	/// </summary>
	float minSwipeDistY = 1000;
	/// <summary>
	/// Horizontal threshold in pixels on release; during a drag a tenth of it (1.5 px) is enough.
	/// </summary>
	float minSwipeDistX = 15;
	/// <summary>
	/// Set when the finger moves toward smaller x; SwipeChangeCharacter answers it with
	/// RightButton, so a leftward drag moves to higher indices.
	/// </summary>
	bool isSwipingLeft;
	bool isSwipingRight;
	/// <summary>
	/// Jumps already made for the current swipe; compared against maxCharacterJumps to get
	/// jumpsLeft.
	/// </summary>
	int currentCharacterJumps;
	int maxCharacterJumps;
	int jumpsLeft;
	/// <summary>
	/// Per-frame finger speed across the screen, derived from the x change since lastTouchX; under
	/// 10 it counts as a slow drag.
	/// </summary>
	float swipeSpeed;
	float lastTouchX;
	float screenWidth;
	float screenHeight;
	/// <summary>
	/// Screen-pixel region, set in Start, where touches count as swipes.
	/// </summary>
	Rect swipeArea;

	//text strings
	string character0, character1, character2, character3, character4, character5, character6, character7, character8, character9, character10, character11, 
	character12, character13, character14, character15, character16, character17, character18, character19, character20, character21, character22, character23, 
	character24, character25, character26, character27, character28, character29, character30, character31, character32, character33, character34, character35, 
	character36, character37, character38, character39, character40, character41;

	/// <summary>
	/// Localized special-move texts, one per index 0 to 41, gathered into specials by
	/// LocalizeCharacters.
	/// </summary>
	string special0, special1, special2, special3, special4, special5, special6, special7, special8, special9, special10, special11, 
	special12, special13, special14, special15, special16, special17, special18, special19, special20, special21, special22, special23, 
	special24, special25, special26, special27, special28, special29, special30, special31, special32, special33, special34, special35, 
	special36, special37, special38, special39, special40, special41;

	/// <summary>
	/// Localized names and specials indexed like charactersFront; rebuilt by LocalizeCharacters on
	/// each enable.
	/// </summary>
	string[] names;
	string[] specials;

	/// <summary>
	/// Shown for index -1; LocalizeCharacters replaces this literal with the translated term.
	/// </summary>
	string randomName = "RANDOM\nCHARACTER";
	string randomSpecial = string.Empty;

	/// <summary>
	/// The swipe area covers the middle 80% of the width and the band from 35% to 70% of the
	/// height. For example, on a 1080x1920 screen it spans x 108 to 972 and y 672 to 1344, in the
	/// bottom-left-origin pixel coordinates that Touch.position uses.
	/// </summary>
	void Start()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		swipeArea = new Rect(screenWidth * 0.1f, screenHeight * 0.35f, screenWidth * 0.8f, screenHeight * 0.35f);
	}

	/// <summary>
	/// LocalizeCharacters must run before RefreshShop, because the redraw reads names and specials.
	/// The start index is -1 when the random preference is set, otherwise the skin in use.
	/// UpdateStrings then rewrites the two texts 0.1 s later.
	/// </summary>
	void OnEnable()
	{
		LocalizeCharacters();
		Invoke("UpdateStrings", 0.1f);
		if (ObscuredPrefs.GetBool("RandomCharacter"))
		{
			currentCharacter = -1;
		}
		else
		{
			currentCharacter = AppSettings.ActualPlayerSkin;
		}
		RefreshShop();
	}

	/// <summary>
	/// Looks up the name and special terms directly by index. For -1 it then replaces the name with
	/// randomName, while the special text keeps what the lookup for that index returned.
	/// </summary>
	void UpdateStrings()
	{
		string charString = "CHARACTER" + currentCharacter.ToString();
		string speString = "SPECIAL" + currentCharacter.ToString();
		nameText.text = I2.Loc.LocalizationManager.GetTermTranslation(charString);
		specialText.text = I2.Loc.LocalizationManager.GetTermTranslation(speString);
		if (currentCharacter == -1)
		{
			nameText.text = randomName;
		}

	}

	/// <summary>
	/// AppSettings.RefreshShop is a shared flag; when it is set, the shop redraws once and
	/// RefreshShop clears it. Quick scroll and swipe are then advanced every frame.
	/// </summary>
	void Update()
	{
		if (AppSettings.RefreshShop)
		{
			RefreshShop();
		}
		ProcessQuickScroll();
		ProcessSwipe();
	}

	/// <summary>
	/// Redraws the current index without moving it by taking one step away and one step back, so
	/// the second call paints the final view. Starting above 0 it goes left first (5 → 4 → 5).
	/// Starting at 0 or -1 it goes right first (-1 → 0 → -1), so the index never leaves
	/// -1..charactersAmount. Particles from an upgrade are turned off here.
	/// </summary>
	void RefreshShop()
	{
		isRefreshing = true;
		AppSettings.RefreshShop = false;
		
		if (currentCharacter > 0)
		{
			LeftButton();
			RightButton ();
		}
		else
		{
			RightButton ();
			LeftButton();
		}
		upgradedParticles.SetActive(false);
		isRefreshing = false;
	}

	/// <summary>
	/// Steps one index down and repaints every slot: LeftLeft shows index-2, Left index-1, centre
	/// the index, Right index+1 and RightRight index+2. Wherever a slot would fall on index -1, it
	/// shows randomSprite instead. Only this method has the centre branch for index -1, so reaching
	/// the random slot goes through it.
	/// </summary>
	public void LeftButton()
	{
		currentCharacter--;
		if (!isRefreshing)
		{
			SoundManagerScript.GetInstance().PlayButtonClick();
		}
		if (currentCharacter > 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = charactersFront[currentCharacter - 2];
		}
		else
		{
			characterImageLeftLeft.enabled = false;
		}

		// At index 1 the slot two to the left is the random slot.
		if (currentCharacter == 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = randomSprite;
		}

		if (currentCharacter > 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = charactersFront[currentCharacter - 1];
		}
		else
		{
			// These lines hide the Left image and arrow for index 0 as well. The next block brings
			// the image back with randomSprite, and the check further down re-shows the arrow, so
			// at the end the arrow is hidden only at -1.
			characterImageLeft.enabled = false;
			left.SetActive(false);
			LeftButtonUp();
		}

		if (currentCharacter == 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = randomSprite;
		}

		// A character counts as new when it is unlocked (its index key is true) and its
		// "played_as_" count is 0. New characters get the Jump animation and the badge, and all
		// others get Breathe.
		if (currentCharacter != -1)
		{
			if (ObscuredPrefs.GetInt("played_as_" + currentCharacter.ToString()) == 0
			    && ObscuredPrefs.GetBool(currentCharacter.ToString()))
			{
				characterAnimator.SetTrigger("Jump");
				characterAnimator.ResetTrigger("Breathe");
				newBadge.SetActive(true);
			}
			else
			{
				characterAnimator.ResetTrigger("Jump");
				characterAnimator.SetTrigger("Breathe");
				newBadge.SetActive(false);
			}

			characterImageCenter.sprite = charactersFront[currentCharacter];
			nameText.text = names[currentCharacter];
			specialText.text = specials[currentCharacter];
		}
		else
		{
			characterImageCenter.sprite = randomSprite;
			nameText.text = randomName;
			specialText.text = randomSpecial;
			newBadge.SetActive(false);
		}

		if (currentCharacter > -1)
		{
			left.SetActive(true);
		}
		else
		{
			left.SetActive(false);
			LeftButtonUp();
		}
		// Right-hand previews show only while their index is within range. The RightRight test
		// current+1 < charactersAmount keeps current+2 at most charactersAmount. Hiding the arrow
		// also ends any held-button scroll through RightButtonUp.
		if (currentCharacter < charactersAmount)
		{
			characterImageRight.enabled = true;
			characterImageRight.sprite = charactersFront[currentCharacter + 1];
			right.SetActive(true);
		}
		else
		{
			characterImageRight.enabled = false;
			right.SetActive(false);
			RightButtonUp();
		}

		if (currentCharacter + 1 < charactersAmount)
		{
			characterImageRightRight.enabled = true;
			characterImageRightRight.sprite = charactersFront[currentCharacter + 2];
		}
		else
		{
			characterImageRightRight.enabled = false;
		}

		// Unlocked characters show Select and the upgrade button, in colour, with the super-move
		// texts at the higher layout position. Locked ones show Get Now, grayscale, and the lower
		// position.
		if (ObscuredPrefs.GetBool(currentCharacter.ToString()))
		{
			select.SetActive(true);
			getNow.SetActive(false);
			upgradeSuperMove.SetActive(true);
			upgradedBadge.SetActive(false);
			superMove.transform.localPosition = new Vector3(0, -565, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -612, 0);
			characterImageCenter.material = null;
			spotlight.color = spotlightColorNormal;

		}
		else
		{
			select.SetActive(false);
			getNow.SetActive(true);
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(false);
			superMove.transform.localPosition = new Vector3(0, -614, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -661, 0);
			spotlight.color = spotlightColorTransparent;
			characterImageCenter.material = grayScaleMaterial;
		}

		// Runs after the lock block, so for an upgraded index it overrides spotlight, material and
		// button state with the upgraded look.
		if (ObscuredPrefs.GetBool("isUpgraded" + currentCharacter.ToString()))
		{
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(true);
			superMove.transform.localPosition = new Vector3(0, -614, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -661, 0);
			spotlight.color = spotlightColorUpgraded;
			characterImageCenter.material = null;
		}
		// Applied last for the random slot: Select stays available whatever the lookup of the "-1"
		// keys returned, and the unlocked-characters info replaces the super-move panel.
		if (currentCharacter == -1)
		{
			select.SetActive(true);
			getNow.SetActive(false);
			spotlight.color = spotlightColorNormal;
			characterImageCenter.material = null;
			superMove.SetActive(false);
			charactersUnlockedInfo.SetActive(true);
		}
		else
		{
			superMove.SetActive(true);
			charactersUnlockedInfo.SetActive(false);
		}
	}
	
	/// <summary>
	/// Mirror of LeftButton one step up, with the same slot, badge and lock/upgrade repaint. It has
	/// no centre branch for -1: it can only land on -1 when starting from -2, which the bounds
	/// checks in its callers keep from happening.
	/// </summary>
	public void RightButton()
	{
		currentCharacter++;
		if (!isRefreshing)
		{
			SoundManagerScript.GetInstance().PlayButtonClick();
		}
		if (currentCharacter > 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = charactersFront[currentCharacter - 2];
		}
		else
		{
			characterImageLeftLeft.enabled = false;
		}
		
		if (currentCharacter == 1)
		{
			characterImageLeftLeft.enabled = true;
			characterImageLeftLeft.sprite = randomSprite;
		}
		
		if (currentCharacter > 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = charactersFront[currentCharacter - 1];
			left.SetActive(true);
		}
		else
		{
			characterImageLeft.enabled = false;
			left.SetActive(false);
			LeftButtonUp();
		}
		
		// At index 0 the Left slot is the random slot, so the arrow stays available to reach it.
		if (currentCharacter == 0)
		{
			characterImageLeft.enabled = true;
			characterImageLeft.sprite = randomSprite;
			left.SetActive(true);
		}
		
		characterImageCenter.sprite = charactersFront[currentCharacter];
		if (ObscuredPrefs.GetInt("played_as_" + currentCharacter.ToString()) == 0
			 && ObscuredPrefs.GetBool(currentCharacter.ToString()))
		{
			characterAnimator.SetTrigger("Jump");
			characterAnimator.ResetTrigger("Breathe");
			newBadge.SetActive(true);
		}
		else
		{
			characterAnimator.ResetTrigger("Jump");
			characterAnimator.SetTrigger("Breathe");
			newBadge.SetActive(false);
		}

		if (currentCharacter < charactersAmount)
		{
			characterImageRight.enabled = true;
			characterImageRight.sprite = charactersFront[currentCharacter + 1];
			right.SetActive(true);
		}
		else
		{
			characterImageRight.enabled = false;
			right.SetActive(false);
			RightButtonUp();
		}

		if (currentCharacter + 1 < charactersAmount)
		{
			characterImageRightRight.enabled = true;
			characterImageRightRight.sprite = charactersFront[currentCharacter + 2];
		}
		else
		{
			characterImageRightRight.enabled = false;
		}
		nameText.text = names[currentCharacter];
		specialText.text = specials[currentCharacter];

		if (ObscuredPrefs.GetBool(currentCharacter.ToString()))
		{
			select.SetActive(true);
			getNow.SetActive(false);
			upgradeSuperMove.SetActive(true);
			upgradedBadge.SetActive(false);
			superMove.transform.localPosition = new Vector3(0, -565, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -612, 0);
			spotlight.color = spotlightColorNormal;
			characterImageCenter.material = null;

		}
		else
		{
			select.SetActive(false);
			getNow.SetActive(true);
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(false);
			superMove.transform.localPosition = new Vector3(0, -614, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -661, 0);
			spotlight.color = spotlightColorTransparent;
			characterImageCenter.material = grayScaleMaterial;
		}
		
		if (ObscuredPrefs.GetBool("isUpgraded" + currentCharacter.ToString()))
		{
			upgradeSuperMove.SetActive(false);
			upgradedBadge.SetActive(true);
			superMove.transform.localPosition = new Vector3(0, -614, 0);
			superMoveVariable.transform.localPosition = new Vector3(0, -661, 0);
			spotlight.color = spotlightColorUpgraded;
			characterImageCenter.material = null;
		}

		if (currentCharacter == -1)
		{
			select.SetActive(true);
			getNow.SetActive(false);
			spotlight.color = spotlightColorNormal;
			characterImageCenter.material = null;
			superMove.SetActive(false);
			charactersUnlockedInfo.SetActive(true);
		}
		else
		{
			superMove.SetActive(true);
			charactersUnlockedInfo.SetActive(false);
		}
	}

	/// <summary>
	/// Only flags the hold; ProcessQuickScroll performs the repeated steps.
	/// </summary>
	public void RightButtonDown()
	{	
		rightButtonDown = true;
	}

	public void LeftButtonDown()
	{
		leftButtonDown = true;
	}

	/// <summary>
	/// Ends the hold and primes the next hold to begin at speed 2. LeftButton and RightButton also
	/// call this at the ends of the range.
	/// </summary>
	public void RightButtonUp()
	{
		rightButtonDown = false;
		buttonDownTimer = 0f;
		scrollSpeed = 2f;
	}

	public void LeftButtonUp()
	{
		leftButtonDown = false;
		buttonDownTimer = 0f;
		scrollSpeed = 2f;
	}

	/// <summary>
	/// For a real index, stores the choice as fixed and passes it to the spawner. For the random
	/// slot, it stores the random preference and rolls a skin, so OnEnable reopens the shop on -1
	/// next time.
	/// </summary>
	public void SelectButton()
	{
		if (currentCharacter >= 0)
		{
			ObscuredPrefs.SetBool("RandomCharacter", false);
			playerSpawnerScript.SelectSkin(currentCharacter);
		}
		else
		{
			ObscuredPrefs.SetBool("RandomCharacter", true);
			RandomizeCharacter();
		}

		SoundManagerScript.GetInstance().SwitchCharacterSounds();
		SoundManagerScript.GetInstance().PlayCharacterSelect();

	}

	/// <summary>
	/// Builds the store product id from the index and passes it to mdIAP.BuyCharacter. Indices 1, 2
	/// and 15 use fixed ids in place of the built one. The log shows the built id, not the
	/// override.
	/// </summary>
	public void GetNowButton()
	{
		string id = "com.ixbedor.mustdeliver.character" + currentCharacter;
		Debug.Log ("buying character id: " + id);
		if (currentCharacter == 1)
		{
			id = "om.ixbedor.mustdeliver.character1";
		}
		if (currentCharacter == 2)
		{
			id = "om.ixbedor.mustdeliver.character2";
		}
		if (currentCharacter == 15)
		{
			id = "om.ixbedor.mustdeliver.character15";
		}
		mdIAP.BuyCharacter(id);
	}

	/// <summary>
	/// Picks from unlocked indices 0 to CharactersAmount-1, and needs at least one unlocked
	/// character. It rerolls up to 5 times to avoid the skin in use. After 5 misses it keeps the
	/// last roll, even if that is the same skin.
	/// </summary>
	public void RandomizeCharacter()
	{
		Debug.Log ("randomizing character!");
		// Unlocked indices are those whose index-string key is true.
		List<int> unlockedInts = new List<int>();
		for (int i = 0; i < AppSettings.CharactersAmount; i++)
		{
			if (ObscuredPrefs.GetBool(i.ToString()))
			{
				unlockedInts.Add(i);
			}
		}

		int actualSkinId = ObscuredPrefs.GetInt("currentSkin");

		bool founded = false;
		int attempts = 0;

		while (!founded && attempts < 5)
		{
			// Random.Range with int arguments excludes the upper bound, so rand is always a valid
			// list position.
			int rand = Random.Range(0, unlockedInts.Count);
			if (actualSkinId != unlockedInts[rand])
			{
				// This overwrites currentCharacter, so after a random selection the shop index is
				// the rolled character rather than -1.
				currentCharacter = unlockedInts[rand];
				founded = true;
			}
			else
			{
				currentCharacter = unlockedInts[rand];
				attempts++;
			}

		}
		playerSpawnerScript.SelectSkin(currentCharacter);
		Debug.Log ("randomized character = " +  currentCharacter + " " + names[currentCharacter]);
	}

	/// <summary>
	/// Opens the popup and plays its intro. The upgrade button is enabled only when the player has
	/// at least the 4000 coins that UpgradeHero charges. The popup name is written 0.02 s later by
	/// UpgradeNameFix.
	/// </summary>
	public void ShowUpgradePopUp()
	{
		upgradePopUp.SetActive(true);
		// UpgradeHero hides the button after a purchase.
		upgradeSuperMovePopUp.SetActive(true);
		UpgradeIntro();
		if (ObscuredPrefs.GetInt("coins") >= 4000)
		{
			upgradeSuperMovePopUp.GetComponent<Image>().sprite = buttonNormal;
			upgradeSuperMovePopUp.GetComponent<Button>().interactable = true;
		}
		else
		{
			upgradeSuperMovePopUp.GetComponent<Image>().sprite = buttonLocked;
			upgradeSuperMovePopUp.GetComponent<Button>().interactable = false;
		}

		Invoke("UpgradeNameFix", 0.02f);
	}

	void UpgradeNameFix()
	{
		upgradePopUpName.text = names[currentCharacter];
	}
	
	public void UpgradeIntro()
	{
		upgradeAnimator.SetTrigger("Intro");
	}

	/// <summary>
	/// Plays the outro, then after 0.2 s UpgradeOutroDelay hides the popup and calls RefreshShop,
	/// which repaints the upgraded state and turns the particles off.
	/// </summary>
	public void UpgradeOutro()
	{
		upgradeAnimator.ResetTrigger("Intro");
		upgradeAnimator.SetTrigger("Outro");
		Invoke("UpgradeOutroDelay", 0.2f);
	}
	
	void UpgradeOutroDelay()
	{
		upgradePopUp.SetActive(false);
		RefreshShop();
	}

	/// <summary>
	/// Does nothing below 4000 coins. Otherwise it deducts the coins, marks the current index
	/// upgraded and bumps the stat. It also counts unlocked and upgraded characters across all
	/// indices for the analytics event.
	/// </summary>
	public void UpgradeHero()
	{
		if (ObscuredPrefs.GetInt("coins") >= 4000)
		{

			ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") - 4000);
			ObscuredPrefs.SetBool("isUpgraded" + currentCharacter.ToString(), true);
			GameStats.HeroesUpgraded++;
			
			int gamesSinceLastUpgrade = 0;
			// Measured before lastUpgradeGamesPlayed is overwritten at the end, so it is the gap
			// since the previous upgrade. For example, 30 games played with the last upgrade at 12
			// gives 18.
			gamesSinceLastUpgrade = ObscuredPrefs.GetInt("gamesplayed") - ObscuredPrefs.GetInt("lastUpgradeGamesPlayed");
			
			int charsUnlocked = 0;
			int charsUpgraded = 0;
			for (int i = 0; i < AppSettings.CharactersAmount; i++)
			{
				if (ObscuredPrefs.GetBool(i.ToString()))
				{
					charsUnlocked++;
				}
				if (ObscuredPrefs.GetBool("isUpgraded" + i.ToString()))
				{
					charsUpgraded++;
				}
			}
			
			upgradeSuperMovePopUp.SetActive(false);
			// The popup closes through the outro, whose delayed refresh redraws the badge and
			// spotlight.
			UpgradeOutro();
			upgradedParticles.SetActive(true);
			SoundManagerScript.GetInstance().PlayUpgradeCharacter();
			Debug.Log ("SENDING EVENT UPGRADE");
			
			UnityAnalytics.CustomEvent("Upgrading_Hero", new Dictionary<string,object>{
				{"games_played", ObscuredPrefs.GetInt("gamesplayed")},
				{"games_since_last_upgrade", gamesSinceLastUpgrade},
				{"unlocked_characters", charsUnlocked},
				{"upgraded_characters", charsUpgraded}
			});
			
			// Stored only after the event is sent, so the current event still uses the older
			// value.
			ObscuredPrefs.SetInt("lastUpgradeGamesPlayed", ObscuredPrefs.GetInt("gamesplayed"));
		}
	}

	/// <summary>
	/// Repeats steps while an arrow is held, with an interval of 0.5 / scrollSpeed. After a release
	/// the speed is 2, so the steps come at 0.25 s, then 0.167 s, then 0.125 s from the third step
	/// on, once speed reaches 4. The range checks stop the index at charactersAmount and -1.
	/// </summary>
	void ProcessQuickScroll()
	{
		if (rightButtonDown)
		{
			buttonDownTimer += Time.deltaTime;
			if (buttonDownTimer >= 0.5f / scrollSpeed)
			{
				if (currentCharacter < charactersAmount)
				{
					RightButton();
				}
				buttonDownTimer = 0f;
				if (scrollSpeed < 4f)
				{
					scrollSpeed++;
				}
			}
		}
		else if (leftButtonDown)
		{
			buttonDownTimer += Time.deltaTime;
			if (buttonDownTimer >= 0.5f / scrollSpeed)
			{
				if (currentCharacter > -1)
				{
					LeftButton();
				}
				buttonDownTimer = 0f;
				if (scrollSpeed < 4f)
				{
					scrollSpeed++;
				}
			}
		}
	}

	/// <summary>
	/// Only the first touch counts, and only while it is inside swipeArea. Every frame ends in
	/// SwipeChangeCharacter, so queued jumps keep playing after the finger lifts.
	/// </summary>
	void ProcessSwipe()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (swipeArea.Contains(touch.position))
			{
				// Uses lastTouchX from the previous frame in the area; the first frame of a touch
				// compares against the last position of the previous touch.
				swipeSpeed = Mathf.Abs(lastTouchX - touch.position.x) * Time.deltaTime * 100;
				Debug.Log("swipe speed = " + swipeSpeed);



				switch (touch.phase)
				{
				case TouchPhase.Began :
					startPos = touch.position;
					// Matching the counter to the current maximum sets jumpsLeft to zero, which
					// cancels jumps still queued from the earlier swipe's power.
					currentCharacterJumps = maxCharacterJumps;
					break;
				case TouchPhase.Moved :
					// Vertical swipe
					float dist1 = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
					
					if (dist1 > minSwipeDistY)
					{
						float swipeValue1 = Mathf.Sign(touch.position.y - startPos.y);
						if (swipeValue1 > 0)
						{					//up swipe
							Debug.Log("UP SWIPE " + (touch.position.y - startPos.y).ToString());
						}
						else if (swipeValue1 < 0)
						{	// down swipe
							Debug.Log("DOWN SWIPE " + (touch.position.y - startPos.y).ToString());
						}
					}
					
					// Horizontal swipe
					float dist = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
					
					// During a drag any shift over 1.5 px counts. The power is doubled, so a 30 px
					// drag gives 60, which is 4 jumps. On a slow drag startPos follows the finger,
					// so the power keeps being measured from the latest point.
					if (dist > minSwipeDistX / 10)
					{
						float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
						swipePower = Mathf.Abs(touch.position.x - startPos.x) * 2;
						
						if (swipeValue > 0)
						{					//right move
							Debug.Log("RIGHT MOVE " + swipePower);
							isSwipingRight = true;
							if (swipeSpeed < 10)
							{
								startPos = touch.position;
							}
						}
						else if (swipeValue < 0)
						{	//left move
							Debug.Log("LEFT MOVE " + swipePower);
							isSwipingLeft = true;
							if (swipeSpeed < 10)
							{
								startPos = touch.position;
							}
						}
					}
					break;
				case TouchPhase.Ended :
					// Vertical swipe
					float dist2 = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
					
					if (dist2 > minSwipeDistY)
					{
						float swipeValue2 = Mathf.Sign(touch.position.y - startPos.y);
						if (swipeValue2 > 0)
						{					//up swipe
							Debug.Log("UP SWIPE " + (touch.position.y - startPos.y).ToString());
						}
						else if (swipeValue2 < 0)
						{	// down swipe
							Debug.Log("DOWN SWIPE " + (touch.position.y - startPos.y).ToString());
						}
					}
					
					// Horizontal swipe
					float dist3 = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
					
					// On release the full 15 px threshold applies, and the power is the raw
					// distance, so a 100 px flick gives 6 jumps.
					if (dist3 > minSwipeDistX)
					{
						float swipeValue3 = Mathf.Sign(touch.position.x - startPos.x);
						swipePower = Mathf.Abs(touch.position.x - startPos.x);
						
						if (swipeValue3 > 0)
						{					//right move
							Debug.Log("RIGHT SWIPE " + swipePower);
							isSwipingRight = true;
						}
						else if (swipeValue3 < 0)
						{	//left move
							Debug.Log("LEFT SWIPE " + swipePower);
							isSwipingLeft = true;
						}
					}
					break;
				}
				// Updated only while the touch is inside the area.
				lastTouchX = touch.position.x;
			}
		}
		SwipeChangeCharacter();
	}

	/// <summary>
	/// Turns swipePower into steps: maxCharacterJumps = power / 15, truncated, and jumpsLeft is
	/// what remains after currentCharacterJumps. Jumps come every 0.05 s while more than 4 remain,
	/// then slow to 0.05 × (6 - jumpsLeft). With 4 left that is 0.1 s, and with 1 left it is 0.25
	/// s. Reaching an end of the range or the maximum count clears both swipe flags and resets the
	/// counter.
	/// </summary>
	void SwipeChangeCharacter()
	{
		maxCharacterJumps = (int)(swipePower / 15);

		jumpsLeft = maxCharacterJumps - currentCharacterJumps;

		jumpTimer += Time.deltaTime;
		
		float timeToJump;
		if (jumpsLeft > 4)
		{
			timeToJump = 0.05f;
		}
		else
		{
			timeToJump = 0.05f * (6 - jumpsLeft);
		}

		// With no swipe active, nothing may jump, even if swipePower still holds an old value.
		if (!isSwipingLeft && !isSwipingRight)
		{
			jumpsLeft = 0;
		}

		// A leftward drag advances to higher indices, and it clears the opposite flag so only one
		// direction runs.
		if (isSwipingLeft && jumpsLeft > 0)
		{
			isSwipingRight = false;
			if (currentCharacter < charactersAmount && jumpTimer > timeToJump)
			{
				RightButton();
				currentCharacterJumps++;
				jumpTimer = 0f;
			}
			else if (currentCharacter == charactersAmount)
			{
				isSwipingLeft = false;
			}
		}
		
		if (isSwipingRight && jumpsLeft > 0)
		{
			isSwipingLeft = false;
			if (currentCharacter > -1 && jumpTimer > timeToJump)
			{
				LeftButton();
				currentCharacterJumps++;
				jumpTimer = 0f;
			}
			else if (currentCharacter == -1)
			{
				isSwipingRight = false;
			}
		}
		if (currentCharacterJumps >= maxCharacterJumps)
		{
			isSwipingLeft = false;
			isSwipingRight = false;
			currentCharacterJumps = 0;
		}
	}

	/// <summary>
	/// Fetches the random-slot name and the 42 name and special terms. It then packs them into
	/// names and specials so that array position equals the number in the term key.
	/// </summary>
	void LocalizeCharacters()
	{
		randomName = I2.Loc.LocalizationManager.GetTermTranslation("RANDOM CHARACTER");
		character0 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER0");
		character1 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER1");
		character2 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER2");
		character3 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER3");
		character4 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER4");
		character5 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER5");
		character6 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER6");
		character7 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER7");
		character8 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER8");
		character9 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER9");
		character10 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER10");
		character11 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER11");
		character12 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER12");
		character13 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER13");
		character14 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER14");
		character15 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER15");
		character16 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER16");
		character17 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER17");
		character18 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER18");
		character19 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER19");
		character20 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER20");
		character21 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER21");
		character22 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER22");
		character23 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER23");
		character24 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER24");
		character25 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER25");
		character26 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER26");
		character27 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER27");
		character28 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER28");
		character29 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER29");
		character30 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER30");
		character31 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER31");
		character32 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER32");
		character33 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER33");
		character34 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER34");
		character35 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER35");
		character36 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER36");
		character37 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER37");
		character38 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER38");
		character39 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER39");
		character40 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER40");
		character41 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER41");
		
		special0 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL0");
		special1 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL1");
		special2 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL2");
		special3 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL3");
		special4 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL4");
		special5 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL5");
		special6 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL6");
		special7 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL7");
		special8 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL8");
		special9 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL9");
		special10 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL10");
		special11 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL11");
		special12 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL12");
		special13 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL13");
		special14 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL14");
		special15 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL15");
		special16 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL16");
		special17 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL17");
		special18 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL18");
		special19 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL19");
		special20 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL20");
		special21 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL21");
		special22 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL22");
		special23 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL23");
		special24 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL24");
		special25 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL25");
		special26 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL26");
		special27 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL27");
		special28 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL28");
		special29 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL29");
		special30 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL30");
		special31 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL31");
		special32 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL32");
		special33 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL33");
		special34 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL34");
		special35 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL35");
		special36 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL36");
		special37 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL37");
		special38 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL38");
		special39 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL39");
		special40 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL40");
		special41 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL41");

		names = new string[]{character0, character1, character2, character3, character4, character5, character6, character7, character8, character9, character10, character11, 
			character12, character13, character14, character15, character16, character17, character18, character19, character20, character21, character22, character23, 
			character24, character25, character26, character27, character28, character29, character30, character31, character32, character33, character34, character35, 
			character36, character37, character38, character39, character40, character41};
		
		specials = new string[]{special0, special1, special2, special3, special4, special5, special6, special7, special8, special9, special10, special11, 
			special12, special13, special14, special15, special16, special17, special18, special19, special20, special21, special22, special23, 
			special24, special25, special26, special27, special28, special29, special30, special31, special32, special33, special34, special35, 
			special36, special37, special38, special39, special40, special41};
	}
}
