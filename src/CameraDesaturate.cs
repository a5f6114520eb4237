/*
 * Fades the camera image between full color and a dimmed grayscale by animating saturation and
 * brightness, which are passed to the material each frame before the source is blitted to the
 * destination. Static flags choose a fade out, a fade in or an instant desaturation. Update
 * advances a shared timer while a fade runs and resets it otherwise. Finishing a fade in disables
 * the component and clears CameraDesaturateController.enableCameraEffects.
 */
using UnityEngine;
using System.Collections;

// Converts the image to black&white by desaturating it

[ExecuteInEditMode]
public class CameraDesaturate : ImageEffectBase
{
	public static bool desaturateCamera = false;
	public static bool saturateCamera = false;
	public static bool desaturateInstant = false;
	private float timer = 0;

	/// Saturation amount. 1 = normal image, 0 = black & white.
	public float saturation = 0.1f;
	public float brightness = 1;

	public static float speed = 2;
	/// <summary>
	/// Start overrides the 0.1 field default, so the image begins in full color.
	/// </summary>
	void Start () {
		saturation = 1;
		brightness = 1;
	}

	void OnEnable () {
		saturateCamera = false;
		desaturateCamera = false;
		desaturateInstant = false;
	}

	private float fixTimer = 0;
	private bool fixStarted = false;
	private bool fixDone = false;
	IEnumerator possibleFix () {
		Debug.Log ("possible fix 1 " + Time.time);
		yield return new WaitForEndOfFrame ();
		Debug.Log ("possible fix 2 " + Time.time);
		Texture2D screenshot = new Texture2D (Screen.width, Screen.height);
		screenshot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply ();
	}
	void Update () {
		if (desaturateCamera && saturation > 0f) {
			saturateCamera = false;
			timer += Time.deltaTime;
			// Lerp clamps its third argument, so at speed 2 the fade ends after 0.5 seconds; at
			// timer 0.25, saturation is 0.5 and brightness 0.75.
			saturation = Mathf.Lerp (1f, 0f, timer * speed);
			brightness = Mathf.Lerp (1, 0.5f, timer * speed);
			if (saturation <= 0.01f) {
				saturation = 0f;
				desaturateCamera = false;
				speed = 2;
			}
		} else if (saturateCamera) {
			desaturateCamera = false;
			timer += Time.deltaTime;
			saturation = Mathf.Lerp (0f, 1f, timer * speed);
			brightness = Mathf.Lerp (0.5f, 1f, timer * speed);
			if (saturation >= 0.99f) {
				saturateCamera = false;
				saturation = 1f;
				speed = 2;
				enabled = false;
				CameraDesaturateController.enableCameraEffects = false;
			}
		} else {
			timer = 0;
		}
		// This runs after the fades, so an instant request overrides that frame's fade values.
		if (desaturateInstant) {
			saturation = 0;
			brightness = 0.5f;
			desaturateInstant = false;
		}
	}

	// Postprocess the image
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Sat", saturation);
		material.SetFloat("_Val", brightness);
		Graphics.Blit (source, destination, material); 
		fixStarted = true;
	}
}
