/*
 * Toggles starsContainer on and off each time more than blinkTime seconds of frame time
 * accumulate, then restarts the count from zero.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour {
	public GameObject starsContainer;
	private float accumTime = 0;
	private bool blinkOn = false;
	public float blinkTime;

	void Update()
	{
		accumTime = accumTime + Time.deltaTime;
		 
		if (accumTime > blinkTime)
		{
			if (starsContainer.activeSelf == true)
			{
				starsContainer.SetActive(false);
			}
			else
			{
				starsContainer.SetActive(true);
			}
			
			accumTime = 0;
		}
	}
}
