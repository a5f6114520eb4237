/*
 * Blinks a UI Image in the same way as BlinkButton, but only while Everyplay reports that it is
 * recording.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkEveryplayButton : MonoBehaviour {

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

	void Update() {
		// The recording state is read every frame; when recording stops, the normal sprite is
		// forced, while timer and isOn keep their last values.
		if(Everyplay.IsRecording()) {
			isBlinking = true;
		}
		else {
			isBlinking = false;
			image.sprite = normalSprite;
		}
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
