/*
 * Sets grayScaleShader as the camera's replacement shader keyed by the RenderType tag, on Start
 * and again after every render.
 */
using UnityEngine;

public class CameraWithShader : MonoBehaviour {

	public Shader grayScaleShader;
	public Shader blurShader;
	// Use this for initialization
	void Start () {
	camera.SetReplacementShader(grayScaleShader,"RenderType");
	}

	void OnPostRender () {
		camera.SetReplacementShader(grayScaleShader,"RenderType");
		Debug.Log ("camera = " + camera);

	}
}
