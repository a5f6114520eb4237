/*
 * Starts a run from the menu. StartGame plays the start sound, counts the game in ObscuredPrefs,
 * hides the play button, flags the game as started and triggers the camera, player and menu
 * animations. It turns player control back on 0.15 seconds later. Before the start, an optional
 * coroutine makes the player spin every 10 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartGameScript : MonoBehaviour, IEventSystemHandler {

	public GameObject playButton;

	public bool IsRandomAnimationEnabled;

	public float safetyTime = 1f;

	private Animator animator;
	private Animator player;
	void Start() {
		// AppSettings.PlayerObject must be set before Start, because the player Animator is read
		// from it.
		player = AppSettings.PlayerObject.GetComponent<Animator>();
		animator = GetComponent<Animator>();
		if(IsRandomAnimationEnabled) {
			StartCoroutine("RandomAnimations");
		}
	}

	IEnumerator RandomAnimations() {
		// The condition is checked before each spin, so spins stop once a game starts or a restart
		// is flagged.
		while(!AppSettings.IsGameStarted && !AppSettings.IsLevelRestarted) {
			player.SetTrigger("SpecialSpin");
			yield return new WaitForSeconds(10);
		}
	}

	public void StartGame() {
		SoundManagerScript.GetInstance().PlayCharacterStart();

		// Both the lifetime and per-session game counters go up by one on every start.
		int played = ObscuredPrefs.GetInt("gamesplayed");		
		ObscuredPrefs.SetInt("gamesplayed", played + 1);
		ObscuredPrefs.SetInt("games_this_session", ObscuredPrefs.GetInt("games_this_session") + 1);

		if(playButton) {
			playButton.SetActive(false);
		}
		Invoke("TurnOnControl", 0.15f);
		AppSettings.IsGameStarted = true;

		//do not move camera if level restart
		if(!AppSettings.IsLevelRestarted) {
			Camera.main.GetComponent<Animator>().SetTrigger("RunGame");
		}
		
		player.SetTrigger("StartRun");

		FadeMenu();
	}

	private void TurnOnControl() {
		AppSettings.TurnOnControl();
	}


	public void FadeMenu() {
		// On a restart the menu-hiding animation is skipped, matching the camera check in
		// StartGame.
		if(!AppSettings.IsLevelRestarted) {
			animator.SetTrigger("HideMenu");
		}
	}

	public void DisableObject() {
		gameObject.SetActive(false);
	}



}
