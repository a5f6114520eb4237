/*
 * Turns saved progress counters and flags read from ObscuredPrefs into achievement unlocks sent
 * through gameCenterImpl. CheckAchievements does nothing unless ScoreManager.IsAuthenticated is
 * true. Otherwise it tests every threshold in turn and calls UnlockAchievement for each one met.
 * Tiers are separate if statements rather than else-if chains, so reaching a higher tier also
 * sends every lower one. Nothing here records earlier unlocks, so each call sends all currently
 * met achievements again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Reign;

public class AchievementController : MonoBehaviour {
	/// <summary>
	/// UnlockAchievement calls this with no null check, so it must be assigned before
	/// CheckAchievements runs with any condition met.
	/// </summary>
	public GameCenterImplementation gameCenterImpl;

	//Achievement IDs
	const string Rookie 			= "com.ixbedor.mustdeliver.achievment.0";
	/// <summary>
	/// The suffix numbers follow neither declaration order nor difficulty, so pair each ID with its
	/// condition by constant name, not by position.
	/// </summary>
	const string ProDeliverer 		= "com.ixbedor.mustdeliver.achievment.15";
	const string ThreeByThree 		= "com.ixbedor.mustdeliver.achievment.1";
	const string DeliveryGuy		= "com.ixbedor.mustdeliver.achievment.5";
	const string RunningHero 		= "com.ixbedor.mustdeliver.achievment.16";
	const string IDontWantToHurtThem = "com.ixbedor.mustdeliver.achievment.2";
	const string EndlessRunner		= "com.ixbedor.mustdeliver.achievment.3";
	const string PlayOnPlayer		= "com.ixbedor.mustdeliver.achievment.6";
	const string HardcoreGamer		= "com.ixbedor.mustdeliver.achievment.7";
	const string MasterOfDisaster	= "com.ixbedor.mustdeliver.achievment.8";
	const string Transporter		= "com.ixbedor.mustdeliver.achievment.4";
	const string KingOfDeliveries	= "com.ixbedor.mustdeliver.achievment.17";
	const string MasterOfDeliveries	= "com.ixbedor.mustdeliver.achievment.18";
	const string ContractKiller		= "com.ixbedor.mustdeliver.achievment.9";
	const string Destroyer			= "com.ixbedor.mustdeliver.achievment.10";
	const string KillemAll			= "com.ixbedor.mustdeliver.achievment.19";
	const string PimpMyHero			= "com.ixbedor.mustdeliver.achievment.11";
	const string ArmyOfSlayers		= "com.ixbedor.mustdeliver.achievment.12";
	const string CantStopUs			= "com.ixbedor.mustdeliver.achievment.30";
	const string BigSpender			= "com.ixbedor.mustdeliver.achievment.13";
	const string TreasureChest		= "com.ixbedor.mustdeliver.achievment.14";
	const string FinishThem			= "com.ixbedor.mustdeliver.achievment.31";
	const string Fatality			= "com.ixbedor.mustdeliver.achievment.20";
	const string DynamicDuo			= "com.ixbedor.mustdeliver.achievment.21";
	const string TheCollector		= "com.ixbedor.mustdeliver.achievment.22";
	const string FullRefund			= "com.ixbedor.mustdeliver.achievment.23";
	const string SteadyHand			= "com.ixbedor.mustdeliver.achievment.24";
	const string LuckyHand			= "com.ixbedor.mustdeliver.achievment.25";
	const string Killer				= "com.ixbedor.mustdeliver.achievment.26";
	const string Assassin			= "com.ixbedor.mustdeliver.achievment.27";
	const string ShowOff			= "com.ixbedor.mustdeliver.achievment.28";
	const string GhostWarrior		= "com.ixbedor.mustdeliver.achievment.29";

	/// <summary>
	/// Reads every stored value at call time, so progress saved after a call is only unlocked on a
	/// later call.
	/// </summary>
	public void CheckAchievements()
	{
		// Without an authenticated session no unlock is attempted and nothing is queued, so
		// achievements earned meanwhile are sent only by a later call after sign-in.
		if (ScoreManager.IsAuthenticated) {
		// With best at 60, both Rookie (at least 5) and ProDeliverer (at least 50) are sent; with
		// 30, only Rookie is sent.
		if (ObscuredPrefs.GetInt("best") >= 5)
			UnlockAchievement(Rookie);	
		if(ObscuredPrefs.GetInt("best") >= 50)
			UnlockAchievement(ProDeliverer);	
		if (ObscuredPrefs.GetBool ("3x3"))
			UnlockAchievement (ThreeByThree);	
		if(ObscuredPrefs.GetInt("NoChargers") >= 10)
			UnlockAchievement(IDontWantToHurtThem);	
		// With gamesplayed at 150, EndlessRunner and HardcoreGamer are sent, but PlayOnPlayer
		// (500) and MasterOfDisaster (1000) are not.
		if (ObscuredPrefs.GetInt ("gamesplayed") >= 10)
			UnlockAchievement (EndlessRunner);
		if (ObscuredPrefs.GetInt ("gamesplayed") >= 100)
			UnlockAchievement (HardcoreGamer);
		if(ObscuredPrefs.GetInt("gamesplayed") >= 500)
			UnlockAchievement(PlayOnPlayer);	
		if(ObscuredPrefs.GetInt("gamesplayed") >= 1000)
				UnlockAchievement(MasterOfDisaster);
		if(ObscuredPrefs.GetInt("total") >= 1000)
				UnlockAchievement(Transporter);	
		if (ObscuredPrefs.GetInt ("total") >= 2500)
			UnlockAchievement(KingOfDeliveries);
		if (ObscuredPrefs.GetInt ("total") >= 5000)
			UnlockAchievement(MasterOfDeliveries);	
		if (ObscuredPrefs.GetBool("10x3"))
			UnlockAchievement (DeliveryGuy);	
		if (ObscuredPrefs.GetBool("15x3"))
			UnlockAchievement (RunningHero);	
		if(ObscuredPrefs.GetInt("ZombiesKilledOneGame") >= 50)
			UnlockAchievement(ContractKiller);	
		// Combo is compared against 8 for Destroyer and 12 for KillemAll, so a Combo of 10 sends
		// only Destroyer.
		if(ObscuredPrefs.GetInt("Combo") >= 8)
			UnlockAchievement(Destroyer);	
		if(ObscuredPrefs.GetInt("Combo") >= 12)
			UnlockAchievement(KillemAll);		
		// HeroesUpgraded has four tiers; at 25 it sends PimpMyHero, ArmyOfSlayers and CantStopUs,
		// but not BigSpender (30).
		if(ObscuredPrefs.GetInt("HeroesUpgraded") >= 5)
			UnlockAchievement(PimpMyHero);	
		if(ObscuredPrefs.GetInt("HeroesUpgraded") >= 10)
			UnlockAchievement(ArmyOfSlayers);	
		if(ObscuredPrefs.GetInt("HeroesUpgraded") >= 20)
			UnlockAchievement(CantStopUs);	
		if(ObscuredPrefs.GetInt("HeroesUpgraded") >= 30)
			UnlockAchievement(BigSpender);	
		if(ObscuredPrefs.GetInt("coins") >= 10000)
			UnlockAchievement(TreasureChest);	
		if(ObscuredPrefs.GetInt("SuperMoveOneGame") >= 5)
			UnlockAchievement(FinishThem);	
		if(ObscuredPrefs.GetInt("SuperMoveOneGame") >= 10)
			UnlockAchievement(Fatality);		
		// DynamicDuo needs both the 23 and 24 flags to be true; either flag alone sends nothing.
		if(ObscuredPrefs.GetBool("23") && ObscuredPrefs.GetBool("24"))
			UnlockAchievement(DynamicDuo);	
		if (ObscuredPrefs.GetInt ("ChargersCollected") >= 250)
			UnlockAchievement (FullRefund);	
		if (ObscuredPrefs.GetInt ("ChargersCollected") >= 500)
			UnlockAchievement (TheCollector);	
		if(ObscuredPrefs.GetInt("ClawMachineUses") >= 50)
			UnlockAchievement(SteadyHand);	
		if(ObscuredPrefs.GetInt("ClawMachineUses") >= 200)
			UnlockAchievement(LuckyHand);	
		if(ObscuredPrefs.GetInt("ZombiesKilledTotal") >= 1000)
			UnlockAchievement(Killer);	
		if(ObscuredPrefs.GetInt("ZombiesKilledTotal") >= 2000)
			UnlockAchievement(Assassin);	
		if(ObscuredPrefs.GetInt("ScoreWithoutSuperMove") >= 10)
			UnlockAchievement(ShowOff);	
		if(ObscuredPrefs.GetInt("ScoreWithoutSuperMove") >= 15)
			UnlockAchievement(GhostWarrior);	
		}
	}

	/// <summary>
	/// Logs the ID and forwards it unchanged to gameCenterImpl; the result of that call is not
	/// checked here.
	/// </summary>
	private void UnlockAchievement(string ID)
	{
		Debug.Log ("unlocking achievement: " + ID);
		gameCenterImpl.UnlockAchievement (ID);
	}
}
