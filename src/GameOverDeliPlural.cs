/*
 * Sets this Text to the localized singular or plural word for deliveries, 0.1 s after the object
 * is enabled: singular when the current score is exactly 1, plural otherwise (including 0).
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameOverDeliPlural : MonoBehaviour {

	Text deliText;
	string deliveryLocalizedSingle;
	string deliveryLocalizedPlural;

	void OnEnable() {
		
		// The 0.1 s delay reads the score and the translations a moment after enabling rather than
		// in the same frame.
		Invoke("DelayedUpdate",0.1f);

	}

	void DelayedUpdate() {
		deliveryLocalizedSingle = LocalizationManager.GetTermTranslation("DELIVERY",false);
		deliveryLocalizedPlural = LocalizationManager.GetTermTranslation("DELIVERY_PLURAL",false);

		deliText = GetComponent<Text>();
		if (GameStats.CurrentScore != 1)
			deliText.text = deliveryLocalizedPlural;
		else
			deliText.text = deliveryLocalizedSingle;
	}
}
