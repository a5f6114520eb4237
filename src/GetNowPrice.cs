/*
 * Shows the purchase button's state from the price text held by iapScript. A non-empty price
 * enables the button and shows the price. An empty one disables the button and shows the lock
 * icon. Until a price arrives, Update schedules UpdateButton to run again every second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetNowPrice : MonoBehaviour {

	public MDIAP iapScript;

	public Sprite buttonEnabled;
	public Sprite buttonDisabled;

	public Text priceText;
	public GameObject lockedIcon;

	Button button;
	Image buttonTexture;

	bool buttonInfoSet;
	
	void Awake () {

		button = GetComponent<Button>();
		buttonTexture = GetComponent<Image>();
	
	}

	void OnEnable(){

		UpdateButton ();

	}

	void UpdateButton(){

		// check if the price has been received

		if(iapScript.characterPrice != string.Empty){
		
			buttonInfoSet = true;

			button.interactable = true;
			priceText.text = iapScript.characterPrice;

			buttonTexture.sprite = buttonEnabled;

			lockedIcon.SetActive(false);

		}else{
		
			button.interactable = false;

			buttonTexture.sprite = buttonDisabled;

			lockedIcon.SetActive(true);
		
			priceText.text = string.Empty;

			buttonInfoSet = false;
		}

	}

	void Update(){

		// IsInvoking stops a new repeating call from being stacked every frame while the price is
		// still missing.
		if (!buttonInfoSet && !IsInvoking("UpdateButton")) {

			InvokeRepeating("UpdateButton",1.0f, 1.0f);
		}

	}

}
