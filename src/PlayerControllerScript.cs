using UnityEngine;

/// <summary>
/// Steering: while enabled, the player follows the finger, FingerDistAmount above it.
/// </summary>
public class PlayerControllerScript : MonoBehaviour {

	void Update() {
		if(Input.touchCount > 0) {
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			transform.position = new Vector3(point.x, point.y + AppSettings.FingerDistAmount, transform.position.z);
		}
	}
}
