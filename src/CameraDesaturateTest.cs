using UnityEngine;

public class CameraDesaturateTest : MonoBehaviour {

	CameraDesaturate cameraDesaturate;

	// Use this for initialization
	void Start () {
		cameraDesaturate = gameObject.GetComponent<CameraDesaturate> ();
		// Desaturation is switched off 30 seconds after this component starts.
		Invoke ("DisableDesaturation", 30f);
	}
	
	void DisableDesaturation () {
		cameraDesaturate.enabled = false;
				
	}

	// Update is called once per frame
	void Update () {
	
	}
}
