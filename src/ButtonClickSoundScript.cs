/*
 * Adds a listener to this object's Button so that every click plays the shared click sound through
 * SoundManagerScript's static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSoundScript : MonoBehaviour {

	private Button btn;
	void Awake () {
		btn = GetComponent<Button>();
		btn.onClick.AddListener(() => {ClickSound();});
	}

	private void ClickSound() {
		SoundManagerScript.GetInstance().PlayButtonClick();
	}
}
