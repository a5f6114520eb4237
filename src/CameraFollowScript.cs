/*
 * Each frame eases this object toward the player held in AppSettings.PlayerObject, aiming
 * PlayerDist units above it; Start registers the script in AppSettings.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour {

	private Transform player;
	public float CameraClampX;
	public float FollowSpeedX = 0.75f;
	public float FollowSpeedY = 0.75f;
	public float PlayerDist = 5;
	// Use this for initialization
	private PlayerControllerScript playerController;
	void Start () {
		AppSettings.cameraFollowScript = this;
	}
	
	// Update is called once per frame
	void Update () {
				player = AppSettings.PlayerObject.transform;
				float x = Mathf.Lerp (transform.position.x, player.transform.position.x, FollowSpeedX * Time.deltaTime);
				float y = Mathf.Lerp (transform.position.y, player.transform.position.y + PlayerDist, FollowSpeedY * Time.deltaTime);
				// Clamps x symmetrically around zero; with CameraClampX of 8, x stays between -8
				// and 8.
				x = Mathf.Clamp (x, -CameraClampX, CameraClampX);
				transform.position = new Vector3 (x, y, transform.position.z);
		

	}
}
