/*
 * Shared static state for the whole game: menu, pause, game-over, video, shop and audio flags,
 * plus references to the player object, its controller and the camera follower. RestartGame clears
 * the run flags and the score, then reloads the first scene. TurnOffControl and TurnOnControl
 * toggle player and camera scripts together, so those two references must be assigned before
 * either is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AppSettings {
	
	public static bool IsGamePaused = false;
	public static bool WatchedRewardedVideo = false;
	public static bool GameOverVideo = false;
	public static bool RetryVideo = false;
	public static bool WatchedVideoAlready = false;
	public static bool DestroyLastLevelZombies = false;
	public static bool DestroyAllZombies = false;

	public static bool RetryStart = false;
	public static bool RetrySetup = false;
	public static bool RefreshShop = false;
	public static bool IsInGift = false;
	public static bool IsInShop = false;
	
	public static bool CanceledLogin = false;

	public static bool WasSoundEnabled = false;

	/// <summary>
	/// Upper bound for the character loops in BlinkShopButton and StatsOptionsUpdate, which read
	/// indices 0 to 40 with the default value.
	/// </summary>
	public static int CharactersAmount = 41;
	
	public static float FingerDistAmount = 2;
	public static bool IsSoundEnabled = true;
	public static bool IsMusicEnabled = true;
	public static bool IsNotFirstLaunch = false;
	public static bool IsShopNeeded = false;
	
	
	public static bool IsGameOver = false;
	public static bool IsRetryMenu = false;
	
	public static bool IsScore = false;
	public static bool IsGameStarted = false;
	public static bool IsLevelRestarted = false;

	public static bool GateOpennedAfterRestart = false;
	public static int ActualPlayerSkin = 0;
	public static int[] backgroundOrder;


	public static GameObject PlayerObject;
	public static PlayerControllerScript playerController;
	public static CameraFollowScript cameraFollowScript;

	/// <summary>
	/// Clears the flags before the reload, because static fields keep their values across scene
	/// loads.
	/// </summary>
	public static void RestartGame() {
		IsLevelRestarted = false;
		IsRetryMenu = false;

		IsGameOver = false;
		IsGameStarted = false;

		GameStats.CurrentScore = 0;
		// Loads scene index 0 through the older Application.LoadLevel API.
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Throws if playerController or cameraFollowScript has not been set yet.
	/// </summary>
	public static void TurnOffControl() {
		playerController.enabled = false;
		cameraFollowScript.enabled = false;
	}

	public static void TurnOnControl() {
		playerController.enabled = true;
		cameraFollowScript.enabled = true;
	}
}
