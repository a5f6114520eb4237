using UnityEngine;

public class DesaturateObject : MonoBehaviour {

    SpriteRenderer sr;

    // Use this for initialization
    void Awake () {
        sr = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Copied every frame so this sprite follows the shared saturation and brightness values as
        // they change.
        sr.material.SetFloat("_Sat", GrayScaleShaderController.saturation);
        sr.material.SetFloat("_Val", GrayScaleShaderController.brightness);
	}
}
