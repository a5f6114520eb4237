/*
 * Scrolls the pre-game fragments down at 5 units per second, moving each one up by 33.6 once it
 * reaches -17.9 so the scroll loops. When the game starts, it places the gate 5.7 above the
 * fragment that wrapped most recently and disables itself five seconds later. Player control is
 * turned off 0.1 seconds after Start.
 */
using UnityEngine;

public class StartingLoop : MonoBehaviour {

	public GameObject[] fragments;

	private float speed = 5;

	public GameObject gate;

	private int topFrag;
	void Start() {
		Invoke("DisableControl", 0.1f);
	}

	void Update() {
		for(int i = 0; i < fragments.Length; i ++) {
			int j = i + 1;
			if(j == 3) {
				j = 0;
			}
			// Once the game has started, the gate is placed and Update returns before any fragment
			// moves that frame.
			if(AppSettings.IsGameStarted) {
				gate.transform.localPosition = new Vector3(0, fragments[topFrag].transform.localPosition.y + 5.7f, -0.1f);
				Invoke("DisableItself", 5);
				return;
			}
			else {
				fragments[i].transform.localPosition = new Vector3(0, fragments[i].transform.localPosition.y - speed * Time.deltaTime, 0);
				if(fragments[i].transform.localPosition.y <= -17.9f) {
					// For example, a fragment at -18.0 moves to 15.6.
					fragments[i].transform.localPosition = new Vector3(0, fragments[i].transform.localPosition.y + 33.6f, 0);

					// Records the fragment that wrapped most recently, which the gate is placed
					// above when the game starts.
					topFrag = i;
				}
			}
		}

	}

	private void DisableItself() {
		gameObject.SetActive(false);
	}

	private void DisableControl() {
		AppSettings.TurnOffControl();
	}
}
