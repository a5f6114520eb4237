/*
 * Runs the game's menu screens from one scene object. Each frame, Update polls static AppSettings
 * flags (score, retry offer, game over, game start) and calls the matching Show method, while
 * buttons call the public methods directly. Every panel uses one pattern: an Intro method
 * activates the canvas and sets its Intro trigger, and an Outro method swaps the triggers and
 * deactivates the canvas 0.2 s later through Invoke. Camera saturation is switched by setting
 * static CameraDesaturate flags after a short Invoke delay. The retry offer either costs coins or
 * plays a rewarded video, and the video's reward comes back through Update once
 * AppSettings.WatchedRewardedVideo is set. Coins, counters and the skin are persisted in
 * ObscuredPrefs.
 */
using UnityEngine;
using SWS;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Cloud.Analytics;
using Soomla.Profile;
using System.Collections.Generic;
using MaterialUI;

public class MenuManagerScript : MonoBehaviour
{
	public GameObject mainMenuCanvas;
	public GameObject gameOverCanvas;
	public GameObject shopCanvas;
	public GameObject optionsCanvas;
	public GameObject scoreCanvas;
	public GameObject clawMachineCanvas;
	public GameObject tutorialAnim;
	public GameObject giftCanvas;
	public GameObject everyplayCanvas;
	public GameObject escapeCanvas;
	public GameObject retryBeforeMenu;
	public GameObject retryAfterMenu;
	public GameObject retryBeforeFlash;
	public GameObject retryAfterFlash;
	/// <summary>
	/// Set true by RetryClick and RetryClickVideo even when the retry does not go ahead; only
	/// HideRetryVideoError clears it.
	/// </summary>
	public bool retryClicked;
	public GameObject RetryVideoError;

	public Animator shopAnimator;
	public Animator optionsAnimator;
	public Animator retryBeforeAnimator;
	public Animator retryAfterAnimator;
	public Animator gameIntroAnimator;
	public Animator giftAnimator;
	public Animator everyplayAnimator;

	public PlayerSpawnerScript playerSpawner;
	public MDIAP mdiap;

	/// <summary>
	/// Points to the instance whose Awake ran last, so it is reassigned on each scene load.
	/// </summary>
	public static MenuManagerScript instance;
	public static bool IsMainMenu;
	public static bool IsRestartNeeded;

	/// <summary>
	/// Holds the unscaled time at which the escape dialog opened; the hold-to-quit check in
	/// BackButtonHandle measures from it.
	/// </summary>
	private float quitTimer;
	/// <summary>
	/// Latch so that ShowGameOver calls HideRetryMenu only once per instance, even though Update
	/// calls ShowGameOver every frame while IsGameOver stays set.
	/// </summary>
	private bool hideRetryCalled;
	/// <summary>
	/// Latch so the camera is resaturated only on the first frame on which the game is seen as
	/// started.
	/// </summary>
	private bool gameStartedSaturate;


	void Awake ()
	{
		instance = this;
		// The message also reaches this script's own OnLevelWasLoaded, which sets the GameIntro
		// trigger.
		gameObject.SendMessage ("OnLevelWasLoaded", Application.loadedLevel);
	}


	void Start ()
	{
		AppSettings.WatchedRewardedVideo = false;

		// GameOverToSkin sets IsShopNeeded before it restarts, so the reloaded scene opens the
		// shop instead of the main menu.
		if (AppSettings.IsShopNeeded)
		{
			ShowSkin ();
		}
		else
		{
			ShowMainMenu ();
		}

		//video ad time to time
		if (ObscuredPrefs.GetFloat ("gamesToAd") >= 3f && AppSettings.IsNotFirstLaunch
		    && !ObscuredPrefs.GetBool ("remove_ads") && !AppSettings.WatchedVideoAlready)
		{
			// The interstitial needs gamesToAd at 3 or more, a launch that is not the first, ads
			// not removed, and no retry video watched since the last Start. The first ready
			// provider is shown and the counter goes back to 0.
			if (UnityAdsHelper.isReady (null))
			{
				UnityAdsHelper.ShowAd ();
				ObscuredPrefs.SetFloat ("gamesToAd", 0f);
				Debug.Log ("Showing unity video ad every 5 games");
			}
			else if (HZInterstitialAd.isAvailable ("default"))
			{
				HZInterstitialAd.show ("default");
				ObscuredPrefs.SetInt ("gamesToAd", 0);
				Debug.Log ("Showing heyzap interstital ad every 5 games");
			}
		}

		// The flag is cleared after the check, so a watched retry video suppresses the
		// interstitial for one scene start only.
		AppSettings.WatchedVideoAlready = false;
	}
	

	void Update ()
	{
		// RetryVideo is raised when a retry video launches and is cleared by RetryVideoReward, so
		// the reward runs once per video.
		if (AppSettings.WatchedRewardedVideo && AppSettings.RetryVideo)
		{
			RetryVideoReward ();
		}

		// ShowScore clears IsScore, so each raise of the flag counts exactly one point.
		if (AppSettings.IsScore)
		{
			ShowScore ();
		}

		// ShowRetryMenu leaves IsRetryMenu set, so this call repeats every frame until Retry,
		// DelayRetryBefore or HideRetryMenu clears the flag.
		if (AppSettings.IsRetryMenu)
		{
			ShowRetryMenu ();
		}

		if (AppSettings.IsGameOver)
		{
			ShowGameOver ();
		}

		if (AppSettings.IsGameStarted || AppSettings.IsInShop)
		{
			tutorialAnim.SetActive (false);
		}

		if (AppSettings.IsGameStarted && !gameStartedSaturate)
		{
			SaturateCamera ();
			gameStartedSaturate = true;
		}

		BackButtonHandle ();
	}


    void OnLevelWasLoaded()
    {
		gameIntroAnimator.SetTrigger ("GameIntro");
    }


	public void ShowMainMenu ()
	{
		tutorialAnim.SetActive (true);
		SaturateCamera ();

		// Restarts through AppSettings when coming back from a finished game or when
		// IsRestartNeeded was raised elsewhere.
		if (AppSettings.IsGameOver || IsRestartNeeded)
		{
			AppSettings.RestartGame ();
		}

		mainMenuCanvas.SetActive (true);
		optionsCanvas.SetActive (false);
		gameOverCanvas.SetActive (false);
		everyplayCanvas.SetActive (false);

		// The shop outro runs only when the shop is open, because it schedules the canvas to
		// switch off 0.2 s later.
		if (shopCanvas.activeSelf)
		{
			ShopOutro ();
		}

		AppSettings.IsShopNeeded = false;
		IsMainMenu = true;
		IsRestartNeeded = false;
	}


	public void ShowSkin ()
	{
		IsMainMenu = false;
		AppSettings.IsInShop = true;
		DesaturateCamera ();
		tutorialAnim.SetActive (false);

		if (optionsCanvas.activeSelf)
		{
			OptionsOutro ();
		}

		mainMenuCanvas.SetActive (false);
		everyplayCanvas.SetActive (false);
		ShopIntro ();

		// Persists a shop visit count that goes up by one on every call.
		ObscuredPrefs.SetInt ("shop_visits_this_session",
			ObscuredPrefs.GetInt ("shop_visits_this_session") + 1);

		mdiap.GetPriceInfo ();
	}


	public void SkinToMenu ()
	{
		// Saves the skin picked in the shop before leaving, so the saved currentSkin value matches
		// AppSettings.ActualPlayerSkin.
		ObscuredPrefs.SetInt ("currentSkin", AppSettings.ActualPlayerSkin);
		AppSettings.IsInShop = false;

		SaturateCamera ();
		ShowMainMenu ();
	}


	public void GameOverToSkin ()
	{
		// IsShopNeeded is raised before the restart so that the following Start opens the shop.
		AppSettings.IsShopNeeded = true;
		AppSettings.RestartGame ();
	}


	public void ShowScore ()
	{
		AppSettings.IsScore = false;
		// The point is added before the reward is computed. For example, a score going from 4 to 5
		// pays 8 + 5*2 = 18 coins, and that amount is added to the saved coins, to both game stats
		// and to BoingCoins.Boing.
		GameStats.CurrentScore++;
		ObscuredPrefs.SetInt ("coins", ObscuredPrefs.GetInt ("coins") + 8 + (int)GameStats.CurrentScore * 2);
		GameStats.CoinsThisGame += 8 + (int)GameStats.CurrentScore * 2;
		GameStats.CoinsEarnedTotal += 8 + (int)GameStats.CurrentScore * 2;
		scoreCanvas.SetActive (true);
		SoundManagerScript.GetInstance ().PlayScore ();
		// The score popup stays up for 1.5 s; a CancelInvoke from a retry also cancels this hide.
		Invoke ("HideScore", 1.5f);
		BoingCoins.Boing += 8 + (int)GameStats.CurrentScore * 2;
	}


	void HideScore ()
	{
		scoreCanvas.SetActive (false);
	}

	
	public void ShowGameOver ()
	{
		AppSettings.IsGameOver = true;
		DesaturateCamera ();
		gameOverCanvas.SetActive (true);
		HideScore ();

		if (!hideRetryCalled)
		{
			HideRetryMenu ();
		}
	}


	public void HideGameOver ()
	{
		AppSettings.IsGameOver = false;
		gameOverCanvas.SetActive (false);
	}


	public void ShowRetryMenu ()
	{
		// The retry offer is skipped when the level was already restarted or fewer than 2 games
		// are recorded in gamesplayed. In that case game over appears at once with a fast fade
		// (speed 2); otherwise the offer is shown over a slow fade (0.25).
		if (AppSettings.IsLevelRestarted || ObscuredPrefs.GetInt ("gamesplayed") < 2)
		{
			ShowGameOver ();
			CameraDesaturate.speed = 2f; //smooth animation when it happened instantly
		}
		else
		{
			RetryBeforeIntro ();
			CameraDesaturate.speed = 0.25f; //smooth animation (bg)
		}

		// DesaturateCamera leaves speed alone, so the value chosen above applies; SaturateCamera2
		// later resets it to 1.
		DesaturateCamera ();
	}


	public void HideRetryMenu ()
	{
		// Marks the retry offer as handled so that later ShowGameOver calls skip this method.
		hideRetryCalled = true;
		AppSettings.IsRetryMenu = false;
		Debug.Log ("HideRetryMenu");

		if (retryBeforeMenu.activeSelf)
		{
			RetryBeforeOutro ();
		}
	}


	public void ShowClawMachine ()
	{
		clawMachineCanvas.SetActive (true);
	}


	public void HideClawMachine ()
	{
		clawMachineCanvas.SetActive (false);
	}


	public void ShowGiftMenu ()
	{
		GiftIntro ();
		tutorialAnim.SetActive (false);
		mainMenuCanvas.SetActive (false);
		AppSettings.IsInGift = true;
		DesaturateCamera ();
	}


	public void HideGiftMenu ()
	{
		GiftOutro ();
		AppSettings.IsInGift = false;
		// Closing the gift menu always lands on the main menu.
		ShowMainMenu ();
	}


	public void ShowEveryplayMenu ()
	{
		// Works as a toggle: an open panel closes with its outro and the camera resaturates.
		// Otherwise the panel opens, options close if shown, and the camera desaturates.
		if (everyplayCanvas.activeSelf)
		{
			EveryplayOutro ();
			SaturateCamera ();
		}
		else
		{
			EveryplayIntro ();
			if (optionsCanvas.activeSelf)
			{
				OptionsOutro ();
			}
			DesaturateCamera ();
		}
	}


	public void HideEveryplayMenu ()
	{
		everyplayCanvas.SetActive (false);
		SaturateCamera ();
	}


	public void ShowOptionsMenu ()
	{
		if (!optionsCanvas.activeSelf)
		{
			OptionsIntro ();
			DesaturateCamera ();
		}
		else
		{
			OptionsOutro ();
			SaturateCamera ();
		}
	}


	public void HideOptionsMenu ()
	{
		OptionsOutro ();
		SaturateCamera ();
		Debug.Log ("HideOptionsMenu");

		////////OPTIONS ANALYTIC//////////
		Debug.Log ("SENDING EVENT OPTIONS QUIT");

		// Sends one analytics event on closing options, reporting the current language, which
		// options sub-screens were visited, and the music and sound settings.
		string name = "Options_Quit";
		Dictionary<string, object> newValues = new Dictionary<string, object> ();

		newValues.Add ("current_language", I2.Loc.LocalizationManager.CurrentLanguage);
		newValues.Add ("did_visit_stats", OptionsController.didVisitStats);
		newValues.Add ("did_visit_credits", OptionsController.didVisitCredits);
		newValues.Add ("did_visit_other_games", OptionsController.didVisitOtherGames);
		newValues.Add ("did_visit_how_to_play", OptionsController.didVisitHowToPlay);
		newValues.Add ("did_change_language", OptionsController.didChangeLanguage);
		newValues.Add ("did_like", OptionsController.didLike);
		newValues.Add ("is_music_enabled", ObscuredPrefs.GetBool ("music"));
		newValues.Add ("is_sound_enabled", ObscuredPrefs.GetBool ("sound"));
		UnityAnalytics.CustomEvent (name, newValues);
		//////OPTIONS ANALYTIC END/////////
	}


	public void Retry ()
	{
		RetryBeforeOutro ();
		AppSettings.IsRetryMenu = false;
		AppSettings.IsLevelRestarted = true;
	}


	public void RetryClick ()
	{
		Debug.Log ("retry clicked");
		retryClicked = true;

		// A retry costs 100 coins, and with fewer coins only retryClicked changes. For example,
		// 250 coins leave 150.
		if (ObscuredPrefs.GetInt ("coins") >= 100)
		{
			Debug.Log ("ENOUGH COINS! RETRYING!");
			ObscuredPrefs.SetInt ("coins", ObscuredPrefs.GetInt ("coins") - 100);

			// CancelInvoke stops every pending Invoke on this script, such as outro delays or
			// camera steps, before the 0.37 s flash delay leads into DelayRetryBefore.
			CancelInvoke ();
			retryBeforeFlash.SetActive (true);
			Invoke ("DelayRetryBefore", 0.37f);
		}
	}


	public void RetryClickVideo ()
	{
		Debug.Log ("retry VIDEO clicked");
		retryClicked = true;

		// Providers are tried in order, and whichever is ready raises RetryVideo, so Update grants
		// the reward once WatchedRewardedVideo is set.
		if (UnityAdsHelper.isReady (null))
		{
			AppSettings.RetryVideo = true;
			ObscuredPrefs.SetInt ("videos_this_session", ObscuredPrefs.GetInt ("videos_this_session") + 1);
			Invoke ("ShowRewardAdUnity", 0.15f);
		}
		else if (AppLovin.IsIncentInterstitialReady ())
		{
			AppSettings.RetryVideo = true;
			ObscuredPrefs.SetInt ("videos_this_session", ObscuredPrefs.GetInt ("videos_this_session") + 1);
			Invoke ("ShowRewardAdAppLovin", 0.15f);
		}

		else
		{
			// With no video ready, a new rewarded load is requested and the error panel is shown;
			// retryClicked stays true until that panel closes.
			AppLovin.LoadRewardedInterstitial ();
			ShowRetryVideoError ();
		}
	}


	void ShowRewardAdUnity ()
	{
		Debug.Log ("Show UNITY reward video RETRY");
		UnityAdsHelper.ShowAdRewarded ();
	}


	void ShowRewardAdAppLovin ()
	{
		Debug.Log ("Show APPLOVIN 923 reward video RETRY");
		AppLovin.ShowRewardedInterstitial ();
	}


	void ShowRewardAdHeyzap ()
	{
		Debug.Log ("Show HEYZAP reward video GAME OVER");
		HZIncentivizedAd.show ("default");
	}


	public void RetryVideoReward ()
	{
		// Blocks the interstitial at the next Start and counts the video in VideosLastHour;
		// clearing RetryVideo keeps Update from repeating this reward.
		AppSettings.WatchedVideoAlready = true;
		ObscuredPrefs.SetInt ("VideosLastHour", ObscuredPrefs.GetInt ("VideosLastHour") + 1);
		AppSettings.RetryVideo = false;

		CancelInvoke ();
		retryBeforeFlash.SetActive (true);
		Invoke ("DelayRetryBefore", 0.37f);
	}


	void ShowRetryVideoError ()
	{
		RetryVideoError.SetActive (true);
	}


	public void HideRetryVideoError ()
	{
		RetryVideoError.SetActive (false);
		retryClicked = false;
	}


	void DelayRetryBefore ()
	{
		// Clearing IsRetryMenu here stops Update from calling ShowRetryMenu again.
		RetryBeforeOutro ();
		RetryAfterIntro ();
		AppSettings.IsRetryMenu = false;
	}


	public void RestartGame ()
	{
		// Clearing any pending GameIntro trigger keeps it from firing after the outro. The actual
		// restart waits 0.4 s so the outro can play first.
		gameIntroAnimator.ResetTrigger ("GameIntro");
		gameIntroAnimator.SetTrigger ("GameOutro");
		Invoke ("Restart", 0.4f);
	}


	void Restart ()
	{
		AppSettings.RestartGame ();
	}


	public void IncreaseFingerDist ()
	{
		// Changes the distance in steps of 0.2, and this method sets no bound.
		AppSettings.FingerDistAmount += 0.2f;
	}


	public void DecreaseFingerDist ()
	{
		AppSettings.FingerDistAmount -= 0.2f;
	}


	public void OptionsIntro ()
	{
		// Opening options shuts everyplayCanvas at once, without playing its outro.
		everyplayCanvas.SetActive (false);
		optionsCanvas.SetActive (true);
		optionsAnimator.SetTrigger ("Intro");
	}


	public void OptionsOutro ()
	{
		// Every panel's outro follows this pattern: reset Intro so an unconsumed trigger cannot
		// replay, set Outro, then switch the canvas off after 0.2 s.
		optionsAnimator.ResetTrigger ("Intro");
		optionsAnimator.SetTrigger ("Outro");
		Invoke ("OptionsOutroDelay", 0.2f);
	}


	void OptionsOutroDelay ()
	{
		optionsCanvas.SetActive (false);
	}


	public void ShopIntro ()
	{
		everyplayCanvas.SetActive (false);
		shopCanvas.SetActive (true);
		shopAnimator.SetTrigger ("Intro");
	}


	public void ShopOutro ()
	{
		shopAnimator.ResetTrigger ("Intro");
		shopAnimator.SetTrigger ("Outro");
		Invoke ("ShopOutroDelay", 0.2f);
	}


	void ShopOutroDelay ()
	{
		shopCanvas.SetActive (false);
	}


	public void EveryplayIntro ()
	{
		everyplayCanvas.SetActive (true);
		everyplayAnimator.SetTrigger ("Intro");
	}


	public void EveryplayOutro ()
	{
		SaturateCamera ();
		everyplayAnimator.ResetTrigger ("Intro");
		everyplayAnimator.SetTrigger ("Outro");
		Invoke ("EveryplayOutroDelay", 0.2f);
	}


	void EveryplayOutroDelay ()
	{
		everyplayCanvas.SetActive (false);
	}


	public void GiftIntro ()
	{
		giftCanvas.SetActive (true);
		giftAnimator.SetTrigger ("Intro");
	}


	public void GiftOutro ()
	{
		giftAnimator.ResetTrigger ("Intro");
		giftAnimator.SetTrigger ("Outro");
		Invoke ("GiftOutroDelay", 0.2f);
	}


	void GiftOutroDelay ()
	{
		giftCanvas.SetActive (false);
	}


	public void RetryBeforeIntro ()
	{
		retryBeforeMenu.SetActive (true);
		retryBeforeAnimator.SetTrigger ("Intro");
	}


	public void RetryBeforeOutro ()
	{
		retryBeforeAnimator.ResetTrigger ("Intro");
		retryBeforeAnimator.SetTrigger ("Outro");
		Invoke ("RetryBeforeOutroDelay", 0.2f);
	}


	void RetryBeforeOutroDelay ()
	{
		retryBeforeMenu.SetActive (false);
	}


	public void RetryAfterIntro ()
	{
		// Resaturation starts after 0.05 s here, and SaturateCamera adds another 0.05 s before the
		// flags flip.
		Invoke ("SaturateCamera", 0.05f);
		retryAfterMenu.SetActive (true);
		retryAfterAnimator.SetTrigger ("Intro");
	}


	public void RetryAfterOutro ()
	{
		retryAfterAnimator.ResetTrigger ("Intro");
		retryAfterAnimator.SetTrigger ("Outro");
		Invoke ("RetryAfterOutroDelay", 0.2f);
	}


	void RetryAfterOutroDelay ()
	{
		retryAfterMenu.SetActive (false);
	}


	void ShowEscape ()
	{
		escapeCanvas.SetActive (true);
		// Freezes game time. quitTimer uses unscaled time because unscaled time keeps advancing
		// while timeScale is 0.
		AppSettings.IsGamePaused = true;
		quitTimer = Time.unscaledTime;
		Time.timeScale = 0f;
	}


	public void HideEscape ()
	{
		escapeCanvas.SetActive (false);
		AppSettings.IsGamePaused = false;
		Time.timeScale = 1f;
		quitTimer = 0f;
	}


	public void QuitGame ()
	{
		Debug.Log ("quitting");
		Application.Quit ();
	}


	void DesaturateCamera ()
	{
		// Camera effects are enabled at once and the desaturate flag is flipped 0.05 s later; the
		// saturate and desaturate flags are always set opposite to each other.
		CameraDesaturateController.enableCameraEffects = true;
		Invoke ("DesaturateCamera2", 0.05f);
	}


    void DesaturateCamera2()
    {
		CameraDesaturate.saturateCamera = false;
		CameraDesaturate.desaturateCamera = true;
    }


	void DesaturateCameraInstant ()
	{
		CameraDesaturateController.enableCameraEffects = true;
		Invoke ("DesaturateCameraInstant2", 0.1f);
	}


	void DesaturateCameraInstant2 ()
	{
		CameraDesaturate.saturateCamera = false;
		CameraDesaturate.desaturateInstant = true;
	}


	void SaturateCamera ()
	{
		// Saturating never turns camera effects off. It only flips the flags after 0.05 s and
		// resets speed to 1.
		Invoke ("SaturateCamera2", 0.05f);
	}


	void SaturateCamera2 ()
	{
		CameraDesaturate.speed = 1f;
		CameraDesaturate.desaturateCamera = false;
		CameraDesaturate.saturateCamera = true;
	}


	void BackButtonHandle ()
	{
		// GetKey is true on every frame the key is held: holding it on the escape dialog quits,
		// while the other screens act once, on the frame the key goes down.
		if (Input.GetKey (KeyCode.Escape))
		{
			if (escapeCanvas.activeSelf)
			{
				// Quitting needs the key held for more than 0.5 s of unscaled time after the
				// dialog opened. For example, a dialog opened at 10.0 s quits on the first held
				// frame after 10.5 s.
				if (Time.unscaledTime > quitTimer + 0.5f)
				{
					QuitGame ();
				}
			}
			else if (Input.GetKeyDown (KeyCode.Escape))
			{
				// While the claw machine is open, back presses are ignored.
				if (clawMachineCanvas.activeSelf)
				{
					return;
				}
				// When several canvases are active, the order of priority is: game over restarts,
				// then the shop returns to the menu, then options close; otherwise the escape
				// dialog opens.
				if (gameOverCanvas.activeSelf)
				{
					RestartGame ();
				}
				else if (shopCanvas.activeSelf)
				{
					SkinToMenu ();
				}
				else if (optionsCanvas.activeSelf)
				{
					HideOptionsMenu ();
				}
				else
				{
					ShowEscape ();
				}
			}
		}
	}
}
