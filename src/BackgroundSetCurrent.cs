/*
 * When the Player enters the trigger and the truncated score is nonzero, calls
 * bgController.ChangeCurrent, then ignores further triggers for three seconds.
 */
using UnityEngine;

public class BackgroundSetCurrent : MonoBehaviour {

	public BackgroundController bgController;

	bool safetyTimer;

	void DisableSafetyTimer()
	{
		safetyTimer = false;
	}

	void OnTriggerEnter2D(Collider2D target)
	{
		if (target.tag == "Player" && !safetyTimer && (int)GameStats.CurrentScore != 0)
		{
			bgController.ChangeCurrent();

			safetyTimer = true;
			Invoke("DisableSafetyTimer", 3f);
		}
	}
}
