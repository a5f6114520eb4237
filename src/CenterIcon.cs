/*
 * Places an icon horizontally next to a Text, taking the x position from the text's character
 * count and keeping y fixed at 6.5. It also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CenterIcon : MonoBehaviour {

	private RectTransform rect;
	public Text textToAlignTo;

	public float[] offset;

	void Awake() {
		rect = GetComponent<RectTransform>();
	}

	void Start () {
	
	}
	
	void OnEnable () {
		// Aligns once 0.05 seconds after being enabled, in addition to the alignment Update does
		// every frame.
		Invoke("AlignIcon", 0.05f);	
	}

	void AlignIcon() {
		int textLength = textToAlignTo.text.Length;
		// Only lengths 0 to 5 move the icon, each using offset[length], so offset needs at least
		// six entries. Longer text leaves the icon where it is; for example, '123' uses offset[3].
		switch(textLength) {
			case 0 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
			case 1 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
			case 2 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
			case 3 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
			case 4 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
			case 5 : {
				rect.anchoredPosition = new Vector3(offset[textLength], 6.5f, 0f);
				break;
			}
		}
		
	}

	void Update () {	
		AlignIcon();
	}
}
