/*
 * Sets the frame rate, seeds defaults on the first launch, reloads stats and clears the per-game
 * counters when the scene starts. RandomizeCharacter gathers the unlocked character indices,
 * stored as ObscuredPrefs booleans keyed by the index string. It tries to pick one that differs
 * from the saved skin, then hands the choice to the spawner and the sound manager.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController : MonoBehaviour {

	public GameObject plusOnePrefab;
	public GameObject plusLevelPrefab;

	public PlayerSpawnerScript playerSpawnerScript;

	int currentCharacter;

	void Awake () {
		
		// Caps rendering at 30 frames per second.
		Application.targetFrameRate = 30;
	}
	
	void Start () {

		if (ObscuredPrefs.GetBool ("RandomCharacter")) {
			RandomizeCharacter ();
		}

		// if is first launch of game, unlock the first character and set the defaults

		if (!ObscuredPrefs.GetBool ("firstLaunchEver")) {
		
			// Unlocks character 0 under the same index-as-key scheme that RandomizeCharacter reads
			// with i.ToString().
			ObscuredPrefs.SetBool ("0", true);
			ObscuredPrefs.SetInt("coins", 900);
			ObscuredPrefs.SetBool ("firstLaunchEver", true);
			ObscuredPrefs.SetBool ("music", true);
			ObscuredPrefs.SetBool ("sound", true);
		}

		// Restart Vars here
		GameStats.LoadStats();
		GameStats.CoinsThisGame = 0;
		GameStats.ZombiesKilledThisGame = 0;

		AppSettings.GateOpennedAfterRestart = false;
	
	}

	public void RandomizeCharacter(){

		Debug.Log ("randomizing character!");

		currentCharacter = AppSettings.ActualPlayerSkin;

		List<int> tempList = new List<int>();

		for(int i = 0; i < AppSettings.CharactersAmount; i++){

			if(ObscuredPrefs.GetBool(i.ToString())){
		
				tempList.Add(i);
			
			}
		}

		// 5 attempts to get a random different character

		int tempChar = ObscuredPrefs.GetInt ("currentSkin");
		bool done = false;

		int k = 0;

		// The loop stops at the first pick that differs from the saved skin. If five picks all
		// match, the last pick stays. For example, with only the current skin unlocked, all five
		// tries return it.
		while (!done && k < 5 ) {

			int tempRnd = Random.Range (0, tempList.Count); 

			if(tempChar != tempList[tempRnd]){
			
				currentCharacter = tempList[tempRnd];
				done = true;
				
			}else{
		
				currentCharacter = tempList[tempRnd];
				k++;
			}
		}

		playerSpawnerScript.SelectSkin (currentCharacter);

		Debug.Log ("randomized character = " + currentCharacter);

		SoundManagerScript.GetInstance ().SwitchCharacterSounds ();

	}

}
