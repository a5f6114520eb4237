using UnityEngine;

public class CameraDesaturateController : MonoBehaviour {

	CameraDesaturate cameraDesaturate;

	[SerializeField]
	public static bool enableCameraEffects;

	// Use this for initialization
	void Awake () {
		cameraDesaturate = gameObject.GetComponent<CameraDesaturate> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is static and shared by all instances; this only ever switches the effect on.
		if (enableCameraEffects) {
			EnableEffect();		
		}
	}

	private void EnableEffect() {
		cameraDesaturate.enabled = true;
	}
}
