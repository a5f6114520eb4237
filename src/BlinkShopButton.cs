/*
 * Blinks the shop button in two cases: the claw machine has been used and its blink was never
 * dismissed, or an unlocked character has never been played after at least one game. The decision
 * is made each time the button is enabled. CheckForBlinking lets callers stop the blink and save
 * the 'ShopClawBlink' flag so it stays off later.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class BlinkShopButton : MonoBehaviour {

	Image image;
	bool isOn;
	float timer;

	public Sprite normalSprite;
	public Sprite blinkSprite;

	public float blinkSpeed;

	private bool isBlinking = true;
	void Awake() {
		image = GetComponent<Image>();
	}

	void OnEnable() {
		if((ObscuredPrefs.GetInt("ClawMachineUses") > 0 && !ObscuredPrefs.GetBool("ShopClawBlink")) || (IsNew() && ObscuredPrefs.GetInt("gamesplayed") > 0)) {
			isBlinking = true;
		}
		else {
			isBlinking = false;
			image.sprite = normalSprite;

		}
	}

	/// <summary>
	/// Returns true for the first index below CharactersAmount whose unlock bool, stored under the
	/// index itself, is set while its 'played_as_' count is below 1.
	/// </summary>
	bool IsNew() {
		for(int i = 0; i < AppSettings.CharactersAmount; i++) {
			if(ObscuredPrefs.GetBool(i.ToString()) && ObscuredPrefs.GetInt("played_as_" + i.ToString()) < 1) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops the blink only when no new character remains; otherwise blinking continues and the
	/// flag stays unset.
	/// </summary>
	public void CheckForBlinking() {
		if(isBlinking && !ObscuredPrefs.GetBool("ShopClawBlink") && !IsNew()) {
			// Saving the flag also stops the claw-machine case from blinking again on later
			// enables.
			ObscuredPrefs.SetBool("ShopClawBlink", true);
			Debug.Log("Disable claw machine blink");
			isBlinking = false;
			image.sprite = normalSprite;
		}
	}

	void Update() {
		if(isBlinking) {
			timer += Time.deltaTime;
			if(timer > blinkSpeed) {
				timer = 0f;
				if(isOn) {
					image.sprite = normalSprite;
					isOn = false;
				}
				else {
					image.sprite = blinkSprite;
					isOn = true;
				}
			}
		}
	}
}
