/*
 * Keeps the first instance alive across scene loads and destroys any later object carrying this
 * component, so only one survives.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	// static reference to this instance
	private static DontDestroy instance = null;
	public static DontDestroy Instance {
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
