/*
 * Hides this button's object on any frame where AppSettings reports that a game has started.
 */
using UnityEngine;

public class AchievementsButton : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if(AppSettings.IsGameStarted) {
			gameObject.SetActive(false);
		}
	}
}
