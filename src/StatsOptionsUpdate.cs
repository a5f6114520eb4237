/*
 * Fills the stats panel each time it is enabled. It marks the stats as visited in
 * OptionsController and shows stored totals along with a count of unlocked characters.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StatsOptionsUpdate : MonoBehaviour {

	public Text totalAntidotes;
	public Text totalZombies;
	public Text totalCoins;
	public Text charactersUnlocked;

	private int unlockedCharacters;

	void OnEnable() {
		OptionsController.didVisitStats = true;
		unlockedCharacters = 0;
		// A character counts as unlocked when the bool stored under its index is true; for
		// example, 12 unlocked shows '12 / 41' with the default amount.
		for (int i = 0; i < AppSettings.CharactersAmount; i++) {
			if(ObscuredPrefs.GetBool(i.ToString())) {
				unlockedCharacters ++;
			}
		}

		// The totals come straight from ObscuredPrefs, so they only include what
		// GameStats.CalculateStats or other code has already saved.
		totalAntidotes.text = ObscuredPrefs.GetInt("total").ToString();
		totalZombies.text = ObscuredPrefs.GetInt("ZombiesKilledTotal").ToString();
		totalCoins.text = ObscuredPrefs.GetInt("CoinsEarnedTotal").ToString();
		charactersUnlocked.text = unlockedCharacters.ToString() + " / " + AppSettings.CharactersAmount.ToString();
	}
}
