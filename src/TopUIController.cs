/*
 * Switches the top bar between the saved best score before a game and the live score during it. It
 * also picks one of two special-meter widgets depending on whether the current skin is upgraded.
 * Start caches that widget's images and animator, and Update then toggles them every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TopUIController : MonoBehaviour
{
	public GameObject best;
	public GameObject score;
	public GameObject special3;
	public GameObject special2;

	private Animator specialUIanim;
	private Image specialImage;
	private Image specialFill;
	private Text scoreText;

	private bool updateGameStarted;
	private float updateScoreDelay;
	private int lastScore;


	public void UpdateSpecialInfo ()
	{
		// The key is built from the skin index, so currentSkin 3 reads isUpgraded3; the result
		// also sets SpecialController.IsPlayerUpgraded.
		if (ObscuredPrefs.GetBool ("isUpgraded" + ObscuredPrefs.GetInt ("currentSkin")))
		{
			special3.SetActive (false);
			special2.SetActive (true);
			SpecialController.IsPlayerUpgraded = true;
		}
		else
		{
			special3.SetActive (true);
			special2.SetActive (false);
			SpecialController.IsPlayerUpgraded = false;
		}

		if (special3.activeSelf)
		{
			specialImage = special3.GetComponent<Image> ();
			specialFill = special3.transform.GetChild (0).GetComponent<Image> ();
			specialUIanim = special3.GetComponent<Animator> ();
		}
		else
		{
			specialImage = special2.GetComponent<Image> ();
			specialFill = special2.transform.GetChild (0).GetComponent<Image> ();
			specialUIanim = special2.GetComponent<Animator> ();
		}
	}
	
	void Start ()
	{
		scoreText = score.GetComponent<Text> ();
		UpdateSpecialInfo ();
	}

	void Update ()
	{
		if (updateGameStarted)
		{
			best.SetActive (false);
			specialImage.enabled = true;
			specialFill.enabled = true;
			// A changed score is shown 1.2 s later rather than at once.
			if (lastScore != (int)GameStats.CurrentScore)
			{
				Invoke ("SetScore", 1.2f);
			}
			lastScore = (int)GameStats.CurrentScore;
		}
		else
		{
			scoreText.text = ObscuredPrefs.GetInt ("best").ToString ();
			best.SetActive (true);
			specialImage.enabled = false;
			specialFill.enabled = false;

			specialUIanim.SetTrigger ("Idle");
		}


		// Waits 0.2 s before switching to the in-game display, and this branch repeats every frame
		// until DelayedStart runs. Game over switches the display back to the best score.
		if (AppSettings.IsGameStarted && !updateGameStarted && !AppSettings.IsGameOver)
		{
			Invoke ("DelayedStart", 0.2f);
			SetScore ();
		}

		if (AppSettings.IsGameOver)
		{
			updateGameStarted = false;
		}
	}


	void SetScore ()
	{
		scoreText.text = GameStats.CurrentScore.ToString ();
	}


	void DelayedStart ()
	{
		updateGameStarted = true;
	}
}
