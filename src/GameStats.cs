/*
 * Holds per-game and lifetime counters in static fields. LoadStats resets the per-game counters
 * and reads lifetime totals from ObscuredPrefs. CalculateStats writes them back, mostly only when
 * the new value beats the stored one.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class GameStats {
	
	/// <summary>
	/// Kept as an anti-cheat ObscuredInt and compared or saved as a plain int.
	/// </summary>
	public static ObscuredInt CurrentScore;



	public static int ChargersCollectedThisGame;
	public static int ChargersCollectedTotal;

	
	public static int ZombiesKilledThisGame;
	public static int ZombiesKilledTotal;
	
	public static int SuperMovesThisGame;


	public static int ScoreWithoutSuperMove;
	public static int BestCombo;
	public static int HeroesUpgraded;

	public static int ClawMachineUses;
	
	public static int CoinsThisGame;
	public static int CoinsEarnedTotal;





	/// <summary>
	/// CurrentScore, CoinsThisGame and ScoreWithoutSuperMove are not touched here and keep their
	/// current values.
	/// </summary>
	public static void LoadStats() {
		ChargersCollectedThisGame = 0;
		ChargersCollectedTotal = ObscuredPrefs.GetInt("ChargersCollected");

		ZombiesKilledThisGame = 0;
		ZombiesKilledTotal = ObscuredPrefs.GetInt("ZombiesKilledTotal");

		SuperMovesThisGame = 0;
		
		BestCombo = ObscuredPrefs.GetInt("Combo");

		ClawMachineUses = ObscuredPrefs.GetInt("ClawMachineUses");

		CoinsEarnedTotal = ObscuredPrefs.GetInt("CoinsEarnedTotal");

		HeroesUpgraded = ObscuredPrefs.GetInt("HeroesUpgraded");
	}

	public static void CalculateStats() {
		// ChargersCollected and HeroesUpgraded are always overwritten, unlike the best-value keys
		// below.
		ObscuredPrefs.SetInt("ChargersCollected", ChargersCollectedTotal);

		ObscuredPrefs.SetInt("HeroesUpgraded", HeroesUpgraded);
		if(ChargersCollectedThisGame == 0) {
			// Saves the score of any game with no chargers, even when it is lower than the stored
			// value.
			ObscuredPrefs.SetInt("NoChargers", CurrentScore);
		}
		if(ZombiesKilledThisGame > ObscuredPrefs.GetInt("ZombiesKilledOneGame")) {
			ObscuredPrefs.SetInt("ZombiesKilledOneGame", ZombiesKilledThisGame);
		}
		if(ZombiesKilledTotal > ObscuredPrefs.GetInt("ZombiesKilledTotal")) {
			ObscuredPrefs.SetInt("ZombiesKilledTotal", ZombiesKilledTotal);
		}


		if(CoinsEarnedTotal > ObscuredPrefs.GetInt("CoinsEarnedTotal")) {
			ObscuredPrefs.SetInt("CoinsEarnedTotal", CoinsEarnedTotal);
		}

		if(BestCombo > ObscuredPrefs.GetInt("Combo")) {
			ObscuredPrefs.SetInt("Combo", BestCombo);
		}
		if(SuperMovesThisGame > ObscuredPrefs.GetInt("SuperMoveOneGame")) {
			ObscuredPrefs.SetInt("SuperMoveOneGame", SuperMovesThisGame);
		}
		// Only games with no super moves can raise this record; for example, a score of 40 with
		// none used replaces a stored 30.
		if(SuperMovesThisGame == 0 && CurrentScore > ObscuredPrefs.GetInt("ScoreWithoutSuperMove")) {
			ObscuredPrefs.SetInt("ScoreWithoutSuperMove", CurrentScore);
		}
	}
}
