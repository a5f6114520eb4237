using UnityEngine;

public class CameraZFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Depth is reset to -10 only once z drops below -1000.
		if (this.gameObject.transform.position.z < -1000){
			this.gameObject.transform.position = new Vector3 (transform.position.x, transform.position.y,-10);
		}
	}
}
