/*
 * The first instance persists across scene loads; any later object carrying this component is
 * destroyed in Awake, leaving a single survivor.
 */
using UnityEngine;

public class DontDestroy2 : MonoBehaviour {
	// static reference to this instance
	private static DontDestroy2 instance = null;
	public static DontDestroy2 Instance {
		get { return instance; }
	}
	void Awake() {
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad( this.gameObject);
		
	}
}
