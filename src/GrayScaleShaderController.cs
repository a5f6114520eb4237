using UnityEngine;

/// <summary>
/// Fades the shared static saturation and brightness values: to grey and half brightness while
/// desaturateBG is set, and back to full colour while saturateBG is set. Code elsewhere sets these
/// flags and reads the values.
/// </summary>
public class GrayScaleShaderController : MonoBehaviour {

	public static float saturation = 1f, brightness = 1f;

	public static bool desaturateBG;
	public static bool saturateBG;
	
	float desaturateStartTime;
  float timer;
  bool desaturateStartTimeSet;

	void Update () {

    if(desaturateBG) {
      DesaturateQuick();

    }
    else if(saturateBG) {
      SaturateQuick();
    } else
    {
      timer = 0;
    }

  }


  void DesaturateQuick()
  {
    if (desaturateStartTimeSet == false)
    {
      desaturateStartTime = Time.realtimeSinceStartup;
      desaturateStartTimeSet = true;
    }

    // Uses real time, so the fade runs even when time is paused. The factor 2 makes it take about
    // 0.5 s.
    float t = (Time.realtimeSinceStartup - desaturateStartTime) * 2;
    saturation = Mathf.Lerp(1f, 0, t);
    brightness = Mathf.Lerp(1f, 0.5f, t);

    if (saturation <= 0.01f)
    {
      desaturateBG = false;
      desaturateStartTimeSet = false;
    }

  }

    void SaturateQuick()
  {
		// Scaled time here, and timer resets only when both flags are clear, so half a second of
		// game time restores colour.
		timer += Time.deltaTime;

    saturation = Mathf.Lerp(0f, 1f, (timer * 2));
    brightness = Mathf.Lerp(0.5f, 1f, (timer * 2));



    if (saturation >= 0.99f)
    {
      
      saturateBG = false;
      saturation = 1.0f;
    }
  }

}
