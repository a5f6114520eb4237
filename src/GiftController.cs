/*
 * Runs the gift screen. When enabled, it picks which character the gift contains and resets the
 * screen to the closed box. OpenGift charges 500 coins, counts the opened gift, marks the
 * character unlocked and shows its picture, name and special move. SelectCharacter then hands that
 * character to the spawner. rewardID links these steps, so OpenGift and SelectCharacter rely on
 * OnEnable having run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GiftController : MonoBehaviour {

	public PlayerSpawnerScript playerSpawnerScript;
	
	public Text specialMoveName;
	public Text characterName;
	public Image rewardImage;

	public int currentCharacter;
	public GameObject ClosedUI;
	public GameObject OpenUI;
	public GameObject gift;
	public Image giftBox;
	public Image giftBand;
	public Image giftTop;

	public Color[] giftBoxColors;
	public Color[] giftBandColors;
	public Color[] giftTopColors;
	public Sprite[] characterReward;
  /// <summary>
  /// names and specials are indexed by the same rewardID as characterReward, so entry n in each
  /// describes the same character.
  /// </summary>
  string[] names = new string [] {"DELIVERY GUY", "MOSHI\nMOSHI","BRAVE\nAMAZON", "THE COMMANDO", "ONE-TWO DASH", "THE OUTLAW", "CPG-21A", "TOUCHDOWN\nHERO", "JACK WU", "80'S THUG", "MAIL MAN", "BALLER", "SPACE\nDWELLER", "ADVENTURE\nGIRL", "DR. TOMB", "SUPER HERO", "DRIVER", "HAKA FAKA", "BUSH MAN", "MR. FURY", "JOGGING\nLARRY", "HUNTER", "SMILEY", "RIGHTEOUS\nMAN", "MR. SAFETY OFF", "ANONYMOUS", "BLACKBEARD", "GOLDIE\nROCKS", "FREE HUGS", "CANADIAN\nRANGER", "THE RANGER"};
	string[] specials = new string [] {"XXXXXXXX", "ASSASSIN STINGER","AMAZON BLAST", "AAARRRGGGHH!", "ONE-TWO DASH", "DUEL ENDER", "SHOTGUN BLAST", "FOOTBALL RAM", "DRAGON STORM", 
			"DEMOLISHER", "MUST DELIVER", "HEART BREAKER","SPACE DASH", "SWEEPER KICK", "WHIP SLASH", "UP, UP AND AWAY!", "HEADHUNTER", "POWER SPIN", "GHOST WARRIOR","FURY SMASH", "DIVE BOMB", 
			"SNAKE BITE", "RUSTY KNIFER","VENGENCE LAYER", "ZOMBIE EXECUTIONER", "JUSTICE FOR ALL","SEVEN SEA'S SLICER", "GOLDEN HOOKS", "WANNA PET HIM?","MAPLE SYRUP SLASH", "ROUNDHOUSE"};

	/// <summary>
	/// Candidate ids 0 to 18; allSkins[i] equals i, so rewardID and allSkins[rewardID] name the
	/// same character.
	/// </summary>
	List<int> allSkins;
	int rewardID;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		
		// The list is rebuilt on each enable because FillSkinsLists appends; it must be filled
		// before RandomizeReward indexes it.
		allSkins = new List<int>();
		FillSkinsLists();

		RandomizeReward();
		RandomizeGiftColor();

		currentCharacter = AppSettings.ActualPlayerSkin;


		ClosedUI.SetActive(true);
		OpenUI.SetActive(false);

	}

	void FillSkinsLists() {

		for(int i=0;i<19;i++) {
				allSkins.Add ( i );
		}

		
	}

	void RandomizeGiftColor() {
		int rand = UnityEngine.Random.Range(0,1);
		giftBox.color = giftBoxColors[rand];
		giftBand.color = giftBandColors[rand];
		giftTop.color = giftTopColors[rand];
	}

	void RandomizeReward() {

		bool rewardFound = false;

		// The gift count is read before OpenGift increments it, so 0 means this is the first gift
		// ever.
		int giftsOpen = ObscuredPrefs.GetInt ("giftsOpenned");

		if (giftsOpen == 0) {
			//if this is first gift
			rewardID = 15;
			return;

		}
		 else if (giftsOpen <=3 && allSkins.Exists(id => id > 0 && !ObscuredPrefs.GetBool ("" + id))) {

			//not first gift, but bad luck did not occur yet
				while (rewardFound == false) {
				
					//wow so wild!! ;>!
					rewardID = UnityEngine.Random.Range (0, allSkins.Count);
					
					if (rewardID == 0)
						rewardID = allSkins.Count - 1;

					// Gifts two to four keep rerolling until they land on a character that is
					// still locked; with ids 1 to 18 all unlocked they take any, as later gifts do.
					if (ObscuredPrefs.GetBool ("" + rewardID))
						rewardFound = false;
					else
						rewardFound = true;

				}
		} else {
			//bad luck happened already, goin random!
			rewardID = UnityEngine.Random.Range (0, allSkins.Count);
			
			if (rewardID == 0)
				rewardID = allSkins.Count - 1;
		}

		Debug.Log("RANDOMIZED REWARD:  " + allSkins[rewardID]);
	}

	
	public void OpenGift () {
		gift.SetActive(false);

		ClosedUI.SetActive(false);
		OpenUI.SetActive(true);
		Debug.Log("OPEN GIFT");

		// The 500 coins are subtracted without checking the balance here, so a balance below 500
		// goes negative.
		ObscuredPrefs.SetInt ("coins",ObscuredPrefs.GetInt ("coins")-500);
		ObscuredPrefs.SetInt ("giftsOpenned",ObscuredPrefs.GetInt ("giftsOpenned")+1);

		if (!ObscuredPrefs.GetBool(""+allSkins[rewardID])) {
				Debug.Log("new skin, yay!");
		} else {
			Debug.Log("old skin, yay!");
		}
		// Set even for a character already owned, so opening always leaves the reward marked
		// unlocked.
		ObscuredPrefs.SetBool(""+allSkins[rewardID], true);
		Debug.Log("unlocking character ID: "+ rewardID);

		rewardImage.sprite = characterReward [rewardID];
		characterName.text = names [rewardID];
		specialMoveName.text = specials [rewardID];


	}

	public void SelectCharacter () {
		playerSpawnerScript.SelectSkin(rewardID);
	}


}
