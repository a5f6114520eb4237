/*
 * Turns its pooled coin object off one second after each activation.
 */
using UnityEngine;

public class BoingCoin : MonoBehaviour {

	void OnEnable() {
		Invoke("DeactivateItself", 1f);
	}

	private void DeactivateItself() {
		gameObject.SetActive(false);
	}
}
