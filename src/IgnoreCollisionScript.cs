using UnityEngine;

public class IgnoreCollisionScript : MonoBehaviour {
	
	/// <summary>
	/// Layers ignored here never generate contacts or triggers with each other for the whole
	/// project, not just this scene.
	/// </summary>
	void Start () {
	
		//Collision
		//Player		0
		//Player_Ball	8
		//Stadium		9
		//Fan			10
		//FanBreakable	11
		//Lockpost		12
		//Column		13

		//ignore Player_Ball_Stadium
		Physics2D.IgnoreLayerCollision(8, 9);
		//ignore Player_Fan
		Physics2D.IgnoreLayerCollision(0, 10);
		//ignore Stadium_Fan
		Physics2D.IgnoreLayerCollision(9, 10);

		Physics2D.IgnoreLayerCollision(8, 11);
		Physics2D.IgnoreLayerCollision(8, 12);
		Physics2D.IgnoreLayerCollision(9, 11);
		Physics2D.IgnoreLayerCollision(9, 12);
		Physics2D.IgnoreLayerCollision(10, 11);
		Physics2D.IgnoreLayerCollision(11, 12);

		// Layer 14 is not in the list above; only Fan is kept from colliding with it.
		Physics2D.IgnoreLayerCollision(10, 14);

	}
	
}
