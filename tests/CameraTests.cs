/*
 * Checks the camera effects in a launched scene: the desaturate fade and its instant form, the
 * grey fade of sprite materials, death centring, the follow camera's limits, the replacement
 * shader and the tools scene's thirty-second cutoff, driving time with Run or single frames and
 * reading fields, static flags and material floats.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
	/// <summary>
	/// Reads the value the effect has pushed into its material through ImageEffectBase's non-public
	/// instance property material; if that property is renamed, GetProperty gives null and GetValue
	/// throws.
	/// </summary>
	static float MaterialValue(CameraDesaturate effect, string name)
	{
		var material = (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);
		return material.GetFloat(name);
	}

	[Fact]
	public void CameraEffects_FadeToGreyOverHalfASecondThenBackToColourAndOff()
	{
		Launch();
		CameraDesaturate effect = Camera.main.GetComponent<CameraDesaturate>();
		Assert.False(effect.enabled);
		CameraDesaturateController.enableCameraEffects = true;
		// The controller flag takes effect only once a frame has run.
		EngineHost.Frame();
		Assert.True(effect.enabled);
		CameraDesaturate.speed = 2f;
		CameraDesaturate.desaturateCamera = true;
		// At speed 2 a quarter second is about half the fade: saturation near 0.5 and brightness
		// near 0.75, midway from 1 toward the grey end values of 0 and 0.5.
		Run(0.25f);
		Assert.InRange(effect.saturation, 0.45f, 0.55f);
		Assert.InRange(effect.brightness, 0.7f, 0.8f);
		Assert.Equal(effect.saturation, MaterialValue(effect, "_Sat"));
		// By 0.55 s in all, the fade has ended exactly at 0 and cleared its own trigger flag.
		Run(0.3f);
		Assert.Equal(0f, effect.saturation);
		Assert.InRange(effect.brightness, 0.5f, 0.55f);
		Assert.False(CameraDesaturate.desaturateCamera);
		// Asking to desaturate while already grey leaves saturation at 0.
		CameraDesaturate.desaturateCamera = true;
		Run(0.5f);
		Assert.Equal(0f, effect.saturation);
		CameraDesaturate.saturateCamera = true;
		Run(0.25f);
		Assert.InRange(effect.saturation, 0.45f, 0.55f);
		Run(0.3f);
		Assert.Equal(1f, effect.saturation);
		// Once back at full colour, the effect disables itself and clears the controller flag as
		// well.
		Assert.False(effect.enabled || CameraDesaturateController.enableCameraEffects);
	}

	[Fact]
	public void CameraEffects_InstantGreyOverridesTheFrame()
	{
		Launch();
		CameraDesaturate effect = Camera.main.GetComponent<CameraDesaturate>();
		CameraDesaturateController.enableCameraEffects = true;
		EngineHost.Frame();
		// The instant flag reaches the grey end values within one frame and is then cleared.
		CameraDesaturate.desaturateInstant = true;
		EngineHost.Frame();
		Assert.Equal(0f, effect.saturation);
		Assert.Equal(0.5f, effect.brightness);
		Assert.Equal(0.5f, MaterialValue(effect, "_Val"));
		Assert.False(CameraDesaturate.desaturateInstant);
	}

	[Fact]
	public void CameraEffects_GrayScaleFlagsFadeTheSpritesMaterials()
	{
		Launch();
		Material material = Find("BackgroundSprite").GetComponent<SpriteRenderer>().material;
		GrayScaleShaderController.desaturateBG = true;
		Run(0.25f);
		Assert.InRange(material.GetFloat("_Sat"), 0.4f, 0.6f);
		Run(0.3f);
		Assert.False(GrayScaleShaderController.desaturateBG);
		Assert.True(material.GetFloat("_Sat") <= 0.01f);
		Assert.Equal(0.5f, material.GetFloat("_Val"), 1);
		GrayScaleShaderController.saturateBG = true;
		Run(0.6f);
		Assert.Equal(1f, material.GetFloat("_Sat"));
		Assert.False(GrayScaleShaderController.saturateBG);
	}

	[Fact]
	public void CameraEffects_DeathCentresOnTheFightForOneSecond()
	{
		Launch();
		float start = Camera.main.transform.position.y;
		CameraDeathCenterScript.GetInstance().StartCenter();
		Run(0.5f);
		float moved = Camera.main.transform.position.y;
		Assert.True(moved > start);
		// By 1.1 s the centring has stopped and disabled its script, so the camera no longer
		// moves.
		Run(0.6f);
		Assert.False(CameraDeathCenterScript.GetInstance().enabled);
		float stopped = Camera.main.transform.position.y;
		Run(0.5f);
		Assert.Equal(stopped, Camera.main.transform.position.y);
		Assert.True(stopped < 24f);
	}

	[Fact]
	public void CameraEffects_FollowClampsXAndZIsFixed()
	{
		Launch();
		AppSettings.cameraFollowScript.enabled = true;
		AppSettings.PlayerObject.transform.position = new Vector3(10, 0, 0);
		Run(5f);
		// A player at x = 10 leaves the camera clamped at x = 2, and a far z is put back to −10
		// after one frame.
		Assert.Equal(2f, Camera.main.transform.position.x);
		Camera.main.transform.position = new Vector3(0, 0, -2000);
		EngineHost.Frame();
		Assert.Equal(-10f, Camera.main.transform.position.z);
	}

	[Fact]
	public void CameraEffects_ReplacementShaderSetAtStartAndAfterEachRender()
	{
		Launch();
		Camera camera = Find("ShaderCamera").GetComponent<Camera>();
		CameraWithShader script = camera.GetComponent<CameraWithShader>();
		// The replacement shader and tag are in place right after launch, before the camera is
		// enabled.
		Assert.Same(script.grayScaleShader, camera.replacementShader);
		Assert.Equal("RenderType", camera.replacementTag);
		camera.enabled = true;
		EngineHost.Frame();
		Assert.Contains("camera = ShaderCamera", Output);
	}

	[Fact]
	public void CameraEffects_DesaturateTestTurnsTheEffectOffAfterThirtySeconds()
	{
		ToolsScene.Load();
		CameraDesaturate effect = Camera.main.GetComponent<CameraDesaturate>();
		// The two runs put the cutoff between 29.9 s and 30.1 s.
		Run(29.9f);
		Assert.True(effect.enabled);
		Run(0.2f);
		Assert.False(effect.enabled);
	}
}
