/*
 * When the Player enters the trigger, calls bgController.SpawnBackground, then ignores further
 * triggers for three seconds until DisableSafetyTimer clears safetyTimer.
 */
using UnityEngine;

public class BackgroundSpawnNext : MonoBehaviour {

	public BackgroundController bgController;

	bool safetyTimer;

	void DisableSafetyTimer()
	{
		safetyTimer = false;
	}

	void OnTriggerEnter2D(Collider2D target)
	{
		if (target.tag == "Player" && !safetyTimer)
		{
			bgController.SpawnBackground();

			safetyTimer = true;
			Invoke("DisableSafetyTimer", 3f);
		}
	}
}
