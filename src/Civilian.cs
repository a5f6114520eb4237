using UnityEngine;

public class Civilian : MonoBehaviour {
	
	public Transform player;

	private void OnEnable()	{}

	private void Update(){
		// Polls each frame until AppSettings.PlayerObject exists, then keeps that transform.
		if(player == null && AppSettings.PlayerObject != null){ //if they start running before the game starts, you don't have a reference to the player
			player = AppSettings.PlayerObject.transform;
		}
	}
	
	private void FixedUpdate(){
		// Skips rotation until a player reference exists.
		if(!player) return;
	
		if(player.gameObject.activeInHierarchy == true) {
			// The atan2 result in radians times 57.29578 gives degrees; adding 90 offsets the
			// sprite's facing, e.g. a player straight right (0°) gives 90°.
			var angle = Mathf.Atan2(player.transform.position.y - transform.position.y, player.transform.position.x - transform.position.x) * 57.29578f + 90;
			transform.eulerAngles = new Vector3(0, 0, angle);
		}
	}
}
