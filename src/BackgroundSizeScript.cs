/*
 * Maps normalized coordinates to world positions using child marker transforms named W1, W2, H1
 * and H2, which Awake finds by name; GetPosition needs Awake to have run first.
 */
using UnityEngine;

public class BackgroundSizeScript : MonoBehaviour {
	Transform w1;
	Transform w2;
	Transform h1;
	Transform h2;
	// Use this for initialization
	void Awake () {
		Transform[] children = GetComponentsInChildren<Transform> ();
		foreach(Transform child in children)
		{
						
						if(child.name == "W1"){w1 = child;}
			if(child.name == "W2"){w2 = child;}
			if(child.name == "H1"){h1 = child;}
			if(child.name == "H2"){h2 = child;}
			
		}
	}
	
	public Vector2 GetPosition (float x, float y) {
		// An x of 0 gives W1's x, 1 gives W2's x, and 0.5 their midpoint.
		float posX = w2.position.x - (((w2.position - w1.position).x) * (1-x));
		float posY = w2.position.y - (((h2.position - h1.position).y) * (1-y));
		Vector2 targetPosition = new Vector2(posX, posY);
				return targetPosition;

	}
}
