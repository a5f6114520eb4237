using UnityEngine;

public class CiviliansRetryDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes the leftover crowd object 7 seconds after it starts, whatever happens to it
		// meanwhile.
		Destroy(gameObject, 7f);
	}
}
