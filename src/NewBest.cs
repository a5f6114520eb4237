/*
 * Shows the assigned new-best display object when SetNewBest is called.
 */
using UnityEngine;

public class NewBest : MonoBehaviour {

	public GameObject newBestDisplay;

	public void SetNewBest() {
		newBestDisplay.SetActive(true);
	}
}
