/*
 * Drives the piggy-bank gift button: it tracks when the next free coin gift unlocks, shows a live
 * countdown until then, and hands out a random coin reward when opened. The unlock time is kept in
 * prefs as a round-trip date string. Start seeds that string and calls CheckGiftAvailibility,
 * which either enables the button or starts a once-per-second countdown that re-checks itself when
 * the time runs out. OpenGift pushes the unlock time out by a delay that grows with the number of
 * gifts opened and rolls the reward. ApplyReward then credits the coins once from an animation
 * event.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System;

public class GiftFlagController : MonoBehaviour {

    public Button flagButton;

    public GameObject giftTimeRemaining;
    public Text timeRemainingText;
    public Text timeRemainingNextText;

    public GameObject giftPopUp;

    public Animator piggyAnimator;
    public Animator openButtonAnimator;

    public GameObject piggy;
    public GameObject openButton;
    public GameObject playButton;
    public GameObject nextInObject;
    public GameObject rewardTextObject;
    public Text rewardText;
    public GameObject coinParticles;
    public GameObject blink;
    
    public Sprite piggyActive;
    public Sprite piggyDisabled;

    public NotificationControllerAndroid androidNotif;

    /// <summary>
    /// Reward rolled in OpenGift and held until ApplyReward credits it; applyReward keeps it from
    /// being credited twice.
    /// </summary>
    int randomReward;
    bool applyReward;
    bool gameStarted;
    bool giftAvailable;

    Animator anim;
    Image image;

    DateTime currentDate;
    DateTime nextGiftDate;
    TimeSpan timeRemaining;

    string hoursRemaining;
    string minutesRemaining;

    bool blinkTimeRemaining;
    
    

    void Awake()
    {
        anim = GetComponent<Animator>();
        image = GetComponent<Image>();

    }

    void Start()
    {  
       // With no stored date, the current time is written, so the gift is already unlocked when
       // CheckGiftAvailibility reads it a moment later.
       if (ObscuredPrefs.GetString("next_gift_date") == string.Empty)
            ObscuredPrefs.SetString("next_gift_date",DateTime.Now.ToString("o"));

        CheckGiftAvailibility();

        if (giftAvailable)
        {
            Invoke("SlideInDelayed", 2f);
            image.sprite = piggyActive;
        }
        else
        {
            // A locked gift still slides in when gamesplayed is a multiple of 5. A count of 0 also
            // passes this test, but SlideInDelayed skips that case.
            int gamesPlayed = ObscuredPrefs.GetInt("gamesplayed");
            // SHOW EVERY 5 GAMES
            if (gamesPlayed % 5 == 0)
            {
                Debug.Log("showing gift coz every 5 games");
                Invoke("SlideInDelayed", 2f);
            }

            image.sprite = piggyDisabled;
        }
    


    }

    void Update()
    {
        // gameStarted makes the slide-out and deactivation happen only once, on the first frame
        // after the game starts.
        if (AppSettings.IsGameStarted && !gameStarted)
        {
            anim.ResetTrigger("SlideIn");
            anim.SetTrigger("SlideOut");

            gameStarted = true;

            Invoke("KillThePiggy", 0.25f);
        }
    }

    void KillThePiggy()
    {
        gameObject.SetActive(false);
    }

    void CheckGiftAvailibility()
    {
        currentDate = DateTime.Now;
        // The string is written in the round-trip format, which parses under any culture; a date
        // saved in the device culture's format still parses under that culture.
        nextGiftDate = DateTime.Parse(ObscuredPrefs.GetString("next_gift_date"));

        if (currentDate > nextGiftDate)
        {
            flagButton.interactable = true;
            giftTimeRemaining.SetActive(false);
            giftAvailable = true;
            image.sprite = piggyActive;
        }
        else
        {
            flagButton.interactable = false;
            giftTimeRemaining.SetActive(true);
            // Starting at a delay of 0 fills the countdown text right away and then refreshes it
            // every second.
            InvokeRepeating("UpdateTimeRemaining", 0, 1f);
            giftAvailable = false;
            image.sprite = piggyDisabled;
        }
    }

    void UpdateTimeRemaining()
    {
        currentDate = DateTime.Now;
        timeRemaining = nextGiftDate - currentDate;
        // Only the Hours and Minutes components are shown; the longest delay set by OpenGift is
        // 360 minutes, so the days part stays 0.
        hoursRemaining = timeRemaining.Hours.ToString();
        minutesRemaining = timeRemaining.Minutes.ToString("00");

        // The separator alternates each second between a colon and a space, so 1h 5m left shows
        // "1:05", then "1 05".
        if (blinkTimeRemaining)
        {
            timeRemainingText.text = hoursRemaining + ":" + minutesRemaining;
            timeRemainingNextText.text = hoursRemaining + ":" + minutesRemaining;
            blinkTimeRemaining = false;
        }
        else
        {
            timeRemainingText.text = hoursRemaining + " " + minutesRemaining;
            timeRemainingNextText.text = hoursRemaining + " " + minutesRemaining;
            blinkTimeRemaining = true;
        }


        // if countdown ended while watching
        if (currentDate > nextGiftDate)
        {
            CheckGiftAvailibility();
            // CancelInvoke with no argument stops every pending Invoke on this component, not just
            // the countdown.
            CancelInvoke();
        }

    }

  

    public void OpenGift()
    {
        currentDate = DateTime.Now;

        Debug.Log(currentDate);

        int minutesToGift = 0;
        int giftsOpened = ObscuredPrefs.GetInt("gifts_openned");

        // The delay before the next gift grows with gifts already opened: 5, 30 and 120 minutes
        // for the first three, then 360 minutes for every later one.
        if (giftsOpened == 0)
        {
            minutesToGift = 5;
        }
        else if (giftsOpened == 1)
        {
            minutesToGift = 30;
        }
        else if (giftsOpened == 2)
        {
            minutesToGift = 120;
        }
        else if (giftsOpened >= 3)
        {
            minutesToGift = 360;
        }

        // UPDATE GIFTS OPENED

        giftsOpened = giftsOpened + 1;
        ObscuredPrefs.SetInt("gifts_openned", giftsOpened);

        nextGiftDate = DateTime.Now.AddMinutes(minutesToGift);

        ObscuredPrefs.SetString("next_gift_date", nextGiftDate.ToString("o"));

        Debug.Log(ObscuredPrefs.GetString("next_gift_date"));


        // CALCULATE RANDOM REWARD

        float seed = UnityEngine.Random.Range(0f, 1f);
        // Random.Range with ints excludes the upper bound, so the base reward is 50 to 250 coins
        // in steps of 10. The roughly 1% roll at or above 0.99 multiplies it by 4, giving up to
        // 1000.
        randomReward = UnityEngine.Random.Range(5, 26) * 10;

        if (seed >= 0.99f)
        {
            randomReward = randomReward * 4;
            Debug.Log("SUPER REWARD!!!!1");
        }

        applyReward = true;

        // The unlock time was just moved into the future, so this disables the button and starts
        // the countdown.
        CheckGiftAvailibility();

        // GUI STUFF
        blink.SetActive(true);
        coinParticles.SetActive(true);
        rewardTextObject.SetActive(true);
        
        nextInObject.SetActive(true);
        rewardText.text = randomReward.ToString();

        openButton.SetActive(false);

        // hide piggy after the animation
        Invoke("HidePiggy", 0.12f);

        // SOUND
        SoundManagerScript.GetInstance().PlayPiggyCrush();

        // SCHEDULE NOTIFICATION
        androidNotif.SendGiftNotification();

    }

    ///// Piggy animation events

    public void ApplyReward()
    {
        // UPDATE REWARD

        if (applyReward)
        {
            // Credits the coins held since OpenGift, then clears applyReward so a repeated
            // animation event adds nothing.
            Debug.Log("applying piggy reward");

            ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") + randomReward);

            Debug.Log("reward = " + randomReward);

            GameStats.CoinsEarnedTotal = GameStats.CoinsEarnedTotal + randomReward;

            BoingCoins.Boing += 20;

            applyReward = false;
        }
    }
    
    void HidePiggy()
    {
        piggy.SetActive(false);
        playButton.SetActive(true);
        
    }

    void SlideInDelayed()
    {

        // No slide-in happens before any game has been played.
        if (ObscuredPrefs.GetInt("gamesplayed") > 0)
        {
            anim.SetTrigger("SlideIn");
        }
    }

    void HideGiftPopUp()
    {
        giftPopUp.SetActive(false);
    }
}
