/*
 * Eases the main camera toward a point 4 units above the object named "Fight" once StartCenter is
 * called, and one second later StopCenter clears the flag and disables this component. The latest
 * instance to run Awake is exposed through GetInstance.
 */
using UnityEngine;

public class CameraDeathCenterScript : MonoBehaviour {
	public float Speed = 2;
	private GameObject fightAnimation;
	private static CameraDeathCenterScript instance;

	public static CameraDeathCenterScript GetInstance(){
		return instance;
	}

	private bool isReadyToCenter = false;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		fightAnimation = GameObject.Find ("Fight");
	}
	
	// Update is called once per frame
	void Update () {
		if (isReadyToCenter) {
			var target = fightAnimation.transform.position + new Vector3 (0f, 4f, Camera.main.transform.position.z);
			// Lerping by Speed times frame time covers a fraction of the remaining distance each
			// frame, so the motion slows near the target.
			Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, target, Speed * Time.deltaTime);
		}
	}

	public void StartCenter () {
		isReadyToCenter = true;
		Invoke ("StopCenter", 1f);
	}
	public void StopCenter () {
		isReadyToCenter = false;
		instance.enabled = false;
	}

}
