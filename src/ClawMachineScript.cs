/*
 * Runs a coin-operated prize claw that grants a random character. Start fills the id list and
 * rolls a first reward, and OnEnable loads localized names and move texts. TryAgain rolls again
 * and starts a chain of delayed Invoke calls: AnimationStart takes 500 coins, then the animators
 * go through Shake and Active, the reward slot opens, and ShowRewardScreen unlocks and shows the
 * prize before sending an analytics event. The roll state (rewardID, isRewardNew) lives in fields
 * shared by these steps, and persistent counters and flags are kept in ObscuredPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Cloud.Analytics;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Drives one claw machine screen: a chain of Invoke-timed animation steps, all sharing the current
/// rewardID.
/// </summary>
public class ClawMachineScript : MonoBehaviour
{
    public PlayerSpawnerScript playerSpawnerScript;

    [Header("GAME OBJECTS")]
    public GameObject title;
    public GameObject machineBase;
    public GameObject rewardSlotObj;
    public GameObject rewardScreen;

    [Header("TEXTS")]
    public Text titleText1;
    public Text titleText2;
    public Text specialMoveText1;
    public Text specialMoveText2;
    public Text specialMoveName;
    public Text characterName;

    [Header("IMAGES")]
    public Image rewardImage;

    [Header("ANIMATORS")]
    public Animator machineAnimator;
    public Animator clawAnimator;
    public Animator consoleAnimator;
    public Animator boxesAnimator;
    public Animator rewardSlot;

    [Header("BUTTONS")]
    public Button startButton;
    public Button startButton2;
    public Button closeButton;

    [Header("OTHER")]
    //the round NEW badge displayed when a character comes from the machine
    public GameObject newBadge;

    //list of all the character sprites to replace the reward on the display
    public Sprite[] characterReward;

    //which character the player currently has (to go back after displaying reward on the screen)
    public int currentCharacter;

    //main animation playing from start of the machine to the end
    private float mainAnimTime = 7f;

    //a list of ALL the character/skin indexes, so the machine can randomly pick and 
    //return the proper id
    List<int> allSkins;

    //the id of the reward we got from the clawmachine 
    int rewardID;

    /// <summary>
    /// Set by SetRewardData from the owned flag before that flag is written, then read by
    /// ShowRewardScreen for the badge and by the analytics event.
    /// </summary>
    bool isRewardNew;

    [Header("LOCALIZATION")]
    //the font that supports asian languages
    public Font arial;
    //the default english font
    public Font upheaval;

    /// <summary>
    /// Filled by LocalizeCharacters from the CHARACTER0 to CHARACTER41 and SPECIAL0 to SPECIAL41
    /// terms, and only used to build the names and specials arrays.
    /// </summary>
    string character0, character1, character2, character3, character4, character5, character6,
    character7, character8, character9, character10, character11, character12, character13,
    character14, character15, character16, character17, character18, character19, character20,
    character21, character22, character23, character24, character25, character26, character27,
    character28, character29, character30, character31, character32, character33, character34,
    character35, character36, character37, character38, character39, character40, character41;

    string special0, special1, special2, special3, special4, special5, special6, special7, special8, special9,
    special10, special11, special12, special13, special14, special15, special16, special17, special18, special19,
    special20, special21, special22, special23, special24, special25, special26, special27, special28, special29,
    special30, special31, special32, special33, special34, special35, special36, special37, special38, special39,
    special40, special41;

    /// <summary>
    /// Both arrays are indexed by character id (0 to 41) in SetRewardData, so their order must
    /// match the ids and the characterReward sprites.
    /// </summary>
    string[] names, specials;
     
    //categories for a higher chance to spin better characters on the first uses
    int[] shooters  =   {3, 5, 6, 14, 18, 23, 24, 36 };
    /// <summary>
    /// The three lists do not overlap and none of them contains 0, so the first three guided rolls
    /// never give the character that the else branch excludes.
    /// </summary>
    int[] dashers   =   {1, 4, 7, 8, 10, 11, 12, 15, 16, 20, 25 };
    int[] spinners  =   {9, 13, 17, 21, 22, 26, 27, 28, 29, 30 };

    private void Start()
    {
        //start by filling a list with all the possible characters. 
        allSkins = new List<int>();
        // Must run before RandomizeReward, because the fallback branch uses allSkins.Count and the
        // log line indexes allSkins.
        FillSkinsLists();

        //choose a random character to be given
        RandomizeReward();

        //get character, because the player will need to go back to him after he opens a gift.
        currentCharacter = AppSettings.ActualPlayerSkin;
    }

    private void OnEnable()
    {
        //since different languages have different sizes, we need to update it every time the machine opens.
        LocalizeCharacters();
    }

    //Add all the possible character ids to the list
    void FillSkinsLists()
    {
        // Ids are added in order, so allSkins[i] == i and an index into this list is also the
        // character id.
        for (int i = 0; i < AppSettings.CharactersAmount; i++)
        {
            allSkins.Add(i);
        }
    }

    void RandomizeReward()
    {
        // The count is read here, but AnimationStart raises it only after the roll. So the roll
        // made in Start on a first run uses 0 (shooters), and the next TryAgain after that play
        // uses 1 (dashers).
        int giftsOpenned = ObscuredPrefs.GetInt("giftsOpenned");

        if (giftsOpenned == 0)
        {
            //pick from the shooters on the first use
            int rewardIndex = Random.Range(0, shooters.Length);
            // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1
            // can be picked and none is out of range.
            rewardID = shooters[rewardIndex];
        }
        else if (giftsOpenned == 1)
        {
            //pick from the dashers on the second use
            int rewardIndex = Random.Range(0, dashers.Length);
            rewardID = dashers[rewardIndex];
        }
        else if (giftsOpenned == 2)
        {
            //pick from the spinners on the third use
            int rewardIndex = Random.Range(0, spinners.Length);
            rewardID = spinners[rewardIndex];
        }
        else
        {
            //randomize the reward from all characters (excluding 0, because thats a default character).
            rewardID = Random.Range(0, allSkins.Count);

            // A draw of 0 is moved to the last id instead of being redrawn. For example, with 42
            // entries, draws 1 to 41 keep their value and 0 becomes 41.
            if (rewardID == 0)
            {
                rewardID = allSkins.Count - 1;
            }
        }

        // Indexing allSkins here also checks that rewardID is inside the list.
        Debug.Log("RANDOMIZED REWARD:  " + allSkins[rewardID]);
    }

    public void SetRewardData()
    {
        Debug.Log("OPEN REWARD");

        //if we alrady have skin with this id,  we set it to be old.
        if (!ObscuredPrefs.GetBool(allSkins[rewardID].ToString()))
        {
            Debug.Log("new skin, yay!");
            isRewardNew = true;
        }
        else
        {
            Debug.Log("old skin, nay!");
            isRewardNew = false;
        }

        // The owned flag is written whether or not it was already set, so a duplicate prize still
        // unlocks nothing new and shows as old.
        ObscuredPrefs.SetBool(allSkins[rewardID].ToString(), true);
        Debug.Log("unlocking character ID: " + rewardID);

        // Sprite, name and move are all looked up by rewardID. characterReward, names and specials
        // must each hold an entry for every id the roll can give.
        rewardImage.sprite = characterReward[rewardID];

        // names and specials are built in OnEnable, which Unity runs before Start and long before
        // the Invoke chain reaches here.
        characterName.text = names[rewardID];
        specialMoveName.text = specials[rewardID];
    }
    //used by the enlarged view on new and ok buttons
    public void RetryAnimation()
    {
        // Returns every animator and panel to idle and re-enables the buttons without rolling
        // again or charging coins.
        machineAnimator.SetTrigger("Idle");
        clawAnimator.SetTrigger("Idle");
        boxesAnimator.SetTrigger("Idle");
        consoleAnimator.SetTrigger("Idle");
        rewardSlot.SetTrigger("Idle");

        machineBase.SetActive(true);
        rewardScreen.SetActive(false);

        closeButton.interactable = true;
        startButton.interactable = true;
    }

    //used to start the animation from the reward panel
    public void TryAgain()
    {
        // A new roll is made before any coins are taken. If AnimationStart then finds too few
        // coins, this roll is kept for the next attempt.
        RandomizeReward();

        machineAnimator.SetTrigger("Idle");
        clawAnimator.SetTrigger("Idle");
        boxesAnimator.SetTrigger("Idle");
        consoleAnimator.SetTrigger("Idle");
        rewardSlot.SetTrigger("Idle");

        machineBase.SetActive(true);
        rewardScreen.SetActive(false);

        // The buttons stay off while AnimationStart runs after the delay, so a second press cannot
        // start a second chain.
        closeButton.interactable = false;
        startButton.interactable = false;

        // The title is reset here because ShowRewardScreen replaces it with the localized prize
        // text and may switch it to the Asian font.
        titleText1.text = "PRIZE CLAW!";
        titleText2.text = "PRIZE CLAW!";
        titleText1.font = upheaval;
        titleText2.font = upheaval;

        // Invoke takes the method name as a string, so renaming AnimationStart, AnimationActive,
        // RewardAnimation or ShowRewardScreen stops the chain without a compile error.
        Invoke("AnimationStart", 0.2f);

    }
    public void AnimationStart()
    {
        // One play costs 500 coins. The check and the charge use the same stored value, so a
        // balance of exactly 500 is allowed and leaves 0.
        if (ObscuredPrefs.GetInt("coins") >= 500)
        {
            // Both the saved use count and GameStats.ClawMachineUses go up; the analytics event
            // later reports the GameStats value.
            ObscuredPrefs.SetInt("ClawMachineUses", ObscuredPrefs.GetInt("ClawMachineUses") + 1);
            GameStats.ClawMachineUses++;

            SoundManagerScript.GetInstance().PlayClawMachine();

            closeButton.interactable = false;
            startButton.interactable = false;
            startButton2.interactable = false;
            startButton2.gameObject.SetActive(false);

            ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") - 500);
            // This raises the tier counter after the current prize was already chosen, so it only
            // affects the next RandomizeReward call.
            ObscuredPrefs.SetInt("giftsOpenned", ObscuredPrefs.GetInt("giftsOpenned") + 1);

            machineAnimator.SetTrigger("Shake");
            clawAnimator.SetTrigger("Shake");
            boxesAnimator.SetTrigger("Shake");
            consoleAnimator.SetTrigger("Shake");
            rewardSlot.SetTrigger("Shake");

            // Timeline from TryAgain: 0.2 s to AnimationStart, 0.5 s to AnimationActive,
            // mainAnimTime (7 s) to RewardAnimation, and 2 s to ShowRewardScreen, about 9.7 s in
            // all.
            Invoke("AnimationActive", 0.5f);
        }
        else
        {
            // TryAgain turned these off; without the coins the machine stays usable.
            closeButton.interactable = true;
            startButton.interactable = true;
        }
    }

    void AnimationActive()
    {
        // The reward slot is left out on purpose at this step; RewardAnimation gives it its own
        // Active trigger after the main animation.
        machineAnimator.SetTrigger("Active");
        clawAnimator.SetTrigger("Active");
        boxesAnimator.SetTrigger("Active");
        consoleAnimator.SetTrigger("Active");

        Invoke("RewardAnimation", mainAnimTime);
    }

    void RewardAnimation()
    {
        rewardSlot.SetTrigger("Active");

        // The reward screen appears 2 seconds after the slot starts animating.
        Invoke("ShowRewardScreen", 2f);
    }

    void ShowRewardScreen()
    {
        // The machine is hidden and the reward panel shown; RetryAnimation and TryAgain reverse
        // this.
        machineBase.SetActive(false); 
        rewardScreen.SetActive(true);
        startButton2.gameObject.SetActive(false);
        titleText1.text = I2.Loc.LocalizationManager.GetTermTranslation("YOU_GOT");
        titleText2.text = I2.Loc.LocalizationManager.GetTermTranslation("YOU_GOT");
        // The Asian font is used only for Simplified Chinese, Japanese and Korean; TryAgain sets
        // the title back to upheaval.
        if (I2.Loc.LocalizationManager.CurrentLanguageCode == "zh-CHS"
            || I2.Loc.LocalizationManager.CurrentLanguageCode == "ja"
            || I2.Loc.LocalizationManager.CurrentLanguageCode == "ko")
        {
            titleText1.font = arial;
            titleText2.font = arial;
        }
        // This must run before the badge check below, because it sets isRewardNew and writes the
        // owned flag.
        SetRewardData();
        
        if (isRewardNew)
        {
            newBadge.SetActive(true);
        }
        else
        {
            newBadge.SetActive(false);
        }
        // Only the close button comes back on here; the start buttons stay disabled until
        // RetryAnimation or another flow enables them.
        closeButton.interactable = true;
        SoundManagerScript.GetInstance().PlayUpgradeCharacter();

        // Passes the prize id to MDShare.rewardID before the analytics event is sent.
        MDShare.rewardID = rewardID;

        // This runs after SetRewardData, so the unlocked count already includes the prize.
        SendClawAnalyticsEvent();
    }

    void SendClawAnalyticsEvent()
    {
        // Each character id is checked against two flags: the bare id key written by
        // SetRewardData, and the "isUpgraded" key with the id appended.
        int unlockedAmount = 0;
        int upgradedAmount = 0;

        // This counts the owned flags (the keys SetRewardData writes) and the shop's upgraded flags
        // for every character id.
        for (int i = 0; i < AppSettings.CharactersAmount; i++)
        {
            if (ObscuredPrefs.GetBool(i.ToString()))
            {
                unlockedAmount++;
            }

            if (ObscuredPrefs.GetBool("isUpgraded" + i.ToString()))
            {
                upgradedAmount++;
            }
        }

        int lastUseDif = 0;

        lastUseDif = ObscuredPrefs.GetInt("gamesplayed") - ObscuredPrefs.GetInt("lastMachineUse");

        Debug.Log("SENDING CLAW MACHINE EVENT");

        string thisEventName = "Claw_Machine";

        Dictionary<string, object> customEventData = new Dictionary<string, object>();
        customEventData.Add("unlocked_characters", unlockedAmount);
        customEventData.Add("upgraded_characters", upgradedAmount);
        customEventData.Add("claw_machine_uses", GameStats.ClawMachineUses);
        // The previous lastMachineUse value is sent first and only overwritten after the event.
        // Swapping these steps would send the current games-played count.
        customEventData.Add("last_machine_use", ObscuredPrefs.GetInt("lastMachineUse"));
        customEventData.Add("coins_after_use", ObscuredPrefs.GetInt("coins"));
        customEventData.Add("did_get_new", isRewardNew);

        UnityAnalytics.CustomEvent(thisEventName, customEventData);
        // The current games-played count becomes the reference for the next event's
        // last_machine_use.
        ObscuredPrefs.SetInt("lastMachineUse", ObscuredPrefs.GetInt("gamesplayed"));
    }

    public void SetPlayerToReward()
    {
        // Turns off the random-character setting and stores the prize id as the selected skin.
        // This is only valid after a roll has set rewardID.
        ObscuredPrefs.SetBool("RandomCharacter", false);
        // rewardID works as the skin id because allSkins[i] == i.
        ObscuredPrefs.SetInt("currentSkin", rewardID);
    }


    void LocalizeCharacters()
    {
        // The font only changes for zh-CHS, ja and ko; for other languages these texts keep
        // whatever font they already have.
        if (I2.Loc.LocalizationManager.CurrentLanguageCode == "zh-CHS"
            || I2.Loc.LocalizationManager.CurrentLanguageCode == "ja"
            || I2.Loc.LocalizationManager.CurrentLanguageCode == "ko")
        {
            specialMoveName.font = arial;
            characterName.font = arial;
            specialMoveText1.font = arial;
            specialMoveText2.font = arial;
        }
        specialMoveText1.text = I2.Loc.LocalizationManager.GetTermTranslation("SUPER_MOVE");
        specialMoveText2.text = I2.Loc.LocalizationManager.GetTermTranslation("SUPER_MOVE");

        // Every name is fetched again each time the machine is enabled, so a language change
        // between openings is picked up.
        character0 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER0"); character1 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER1"); character2 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER2"); character3 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER3"); character4 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER4"); character5 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER5"); character6 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER6");
        character7 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER7"); character8 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER8"); character9 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER9"); character10 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER10"); character11 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER11"); character12 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER12"); character13 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER13");
        character14 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER14"); character15 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER15"); character16 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER16"); character17 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER17"); character18 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER18"); character19 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER19"); character20 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER20");
        character21 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER21"); character22 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER22"); character23 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER23"); character24 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER24"); character25 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER25"); character26 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER26"); character27 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER27");
        character28 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER28"); character29 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER29"); character30 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER30"); character31 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER31"); character32 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER32"); character33 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER33"); character34 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER34");
        character35 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER35"); character36 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER36"); character37 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER37"); character38 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER38"); character39 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER39"); character40 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER40"); character41 = I2.Loc.LocalizationManager.GetTermTranslation("CHARACTER41");

        special0 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL0"); special1 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL1"); special2 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL2"); special3 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL3"); special4 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL4"); special5 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL5"); special6 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL6");
        special7 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL7"); special8 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL8"); special9 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL9"); special10 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL10"); special11 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL11"); special12 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL12"); special13 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL13");
        special14 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL14"); special15 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL15"); special16 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL16"); special17 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL17"); special18 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL18"); special19 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL19"); special20 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL20");
        special21 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL21"); special22 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL22"); special23 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL23"); special24 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL24"); special25 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL25"); special26 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL26"); special27 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL27");
        special28 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL28"); special29 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL29"); special30 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL30"); special31 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL31"); special32 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL32"); special33 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL33"); special34 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL34");
        special35 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL35"); special36 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL36"); special37 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL37"); special38 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL38"); special39 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL39"); special40 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL40"); special41 = I2.Loc.LocalizationManager.GetTermTranslation("SPECIAL41");

        // Array position equals character id. A character added here needs a matching term, a
        // special and a sprite at the same index.
        names = new string[] { character0, character1, character2, character3, character4, character5, character6,
    character7, character8, character9, character10, character11, character12, character13,
    character14, character15, character16, character17, character18, character19, character20,
    character21, character22, character23, character24, character25, character26, character27,
    character28, character29, character30, character31, character32, character33, character34,
    character35, character36, character37, character38,
    character39, character40, character41};

        specials = new string[] { special0, special1, special2, special3, special4, special5, special6, special7, special8, special9,
    special10, special11, special12, special13, special14, special15, special16, special17, special18, special19,
    special20, special21, special22, special23, special24, special25, special26, special27, special28, special29,
    special30, special31, special32, special33, special34, special35, special36, special37, special38,
    special39, special40, special41};
    }
}
