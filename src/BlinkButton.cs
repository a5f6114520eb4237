/*
 * Makes a UI Image alternate between two sprites, swapping whenever more than blinkSpeed seconds
 * have built up.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkButton : MonoBehaviour {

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
		if(isBlinking) {
			timer += Time.deltaTime;
			// With blinkSpeed 0.5, the sprite changes after just over half a second, so a full
			// on/off cycle takes about one second.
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
