/*
 * On each enable, makes the button non-interactive with its black-and-white sprite when fewer than
 * 500 coins are stored, and otherwise makes it interactive with the normal sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ClawTryAgainButton : MonoBehaviour {

	public Sprite buttonSpriteNormal;
	public Sprite buttonSpriteBW;

	private Button button;
	private Image image;

	void Awake() {
		button = GetComponent<Button>();
		image = GetComponent<Image>();
	}

	void OnEnable() {
		// Exactly 500 coins is enough to enable the button.
		if(ObscuredPrefs.GetInt("coins") < 500) {
			button.interactable = false;
			image.sprite = buttonSpriteBW;
		}
		else {
			button.interactable = true;
			image.sprite = buttonSpriteNormal;
		}
	}
}
