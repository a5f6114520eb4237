/*
 * Sets the main menu's platform buttons on start by hiding everyplayButton and showing
 * achievementsButton. Update does nothing.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class MainMenuPlatform : MonoBehaviour
{
	public GameObject everyplayButton;
	public GameObject achievementsButton;


	void Start ()
	{
		everyplayButton.SetActive(false);
		achievementsButton.SetActive(true);
	}


	void Update ()
	{

	}
}
