/*
 * Connects the game to the Unity Social API, with Google Play Games made the active platform in
 * Start, which also signs the player in once unless an earlier sign-in failed. The show methods
 * open the leaderboard or achievement screens, signing in first when needed. The report methods
 * send a number to one of three leaderboards. CheckAchievements reads the player's stored counters
 * and flags from ObscuredPrefs and unlocks every achievement whose threshold is met. Sign-in state
 * lives in Social.localUser and AppSettings.CanceledLogin, and every platform callback here only
 * logs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using CodeStage.AntiCheat.ObscuredTypes;


public class GameCenterImplementation : MonoBehaviour {

  //IOS
  const string iOSLeaderboardScore = "LEADERBOARD_ID_SCORE";
  const string iOSLeaderboardTotal = "LEADERBOARD_ID_TOTAL";
  const string iOSLeaderboardKills = "LEADERBOARD_ID_KILLS";

  //ANDROID
  const string Rookie = "ACHIEVEMENT_ID_ROOKIE";
  const string ProDeliverer = "ACHIEVEMENT_ID_PRO_DELIVERER";

  const string ThreeByThree = "ACHIEVEMENT_ID_THREE_BY_THREE";
  const string DeliveryGuy = "ACHIEVEMENT_ID_DELIVERY_GUY";
  const string RunningHero = "ACHIEVEMENT_ID_RUNNING_HERO";

  const string IDontWantToHurtThem = "ACHIEVEMENT_ID_I_DONT_WANT_TO_HURT_THEM";
  const string EndlessRunner = "ACHIEVEMENT_ID_ENDLESS_RUNNER";
  const string PlayOnPlayer = "ACHIEVEMENT_ID_PLAY_ON_PLAYER";
  const string HardcoreGamer = "ACHIEVEMENT_ID_HARDCORE_GAMER";
  const string MasterOfDisaster = "ACHIEVEMENT_ID_MASTER_OF_DISASTER";

  const string Transporter = "ACHIEVEMENT_ID_TRANSPORTER";
  const string KingOfDeliveries = "ACHIEVEMENT_ID_KING_OF_DELIVERIES";
  const string MasterOfDeliveries = "ACHIEVEMENT_ID_MASTER_OF_DELIVERIES";

  const string ContractKiller = "ACHIEVEMENT_ID_CONTRACT_KILLER";
  const string Destroyer = "ACHIEVEMENT_ID_DESTROYER";
  const string KillemAll = "ACHIEVEMENT_ID_KILLEM_ALL";

  const string PimpMyHero = "ACHIEVEMENT_ID_PIMP_MY_HERO";
  const string ArmyOfSlayers = "ACHIEVEMENT_ID_ARMY_OF_SLAYERS";
  const string CantStopUs = "ACHIEVEMENT_ID_CANT_STOP_US";
             
  const string BigSpender = "ACHIEVEMENT_ID_BIG_SPENDER"; 
  const string TreasureChest = "ACHIEVEMENT_ID_TREASURE_CHEST"; 

  const string FinishThem = "ACHIEVEMENT_ID_FINISH_THEM"; 
  const string Fatality = "ACHIEVEMENT_ID_FATALITY"; 

  const string DynamicDuo = "ACHIEVEMENT_ID_DYNAMIC_DUO"; 
                                  
  const string TheCollector = "ACHIEVEMENT_ID_THE_COLLECTOR"; 
  const string FullRefund = "ACHIEVEMENT_ID_FULL_REFUND"; 

  const string SteadyHand = "ACHIEVEMENT_ID_STEADY_HAND"; 
  const string LuckyHand = "ACHIEVEMENT_ID_LUCKY_HAND";    

  const string Killer = "ACHIEVEMENT_ID_KILLER"; 
  const string Assassin = "ACHIEVEMENT_ID_ASSASSIN";  

  const string ShowOff = "ACHIEVEMENT_ID_SHOW_OFF";
  const string GhostWarrior = "ACHIEVEMENT_ID_GHOST_WARRIOR";    

  string[] achievementArray;

  private static System.Action<bool> hb;
  private static System.Action<bool> hc;
  private static System.Action<bool> hd;


  private void Start()
  {
 
    // Keeps this object across scene loads, so Start and its sign-in attempt run once per launch
    // rather than once per scene.
    DontDestroyOnLoad(gameObject);

    // Activate makes Play Games the platform behind the static Social calls below, so it must run
    // before the first Social.localUser or Social.Report call.
    GooglePlayGames.PlayGamesPlatform.Activate(); 

    //If user is not authenticated, try to authenticate
    if (!Social.localUser.authenticated && !AppSettings.CanceledLogin) {
        // authenticate user:   
        Social.localUser.Authenticate((bool success) => {
            if(success){
                Debug.Log("You've logged in");
            } else {
                Debug.Log("You've failed to log in");
                // Setting this flag makes the check above skip automatic sign-in on later runs of
                // Start; the show methods still prompt when the player asks for a screen.
                AppSettings.CanceledLogin = true;
            }
        });
    }

  }
	
	public void ShowLeaderboard ()
  {
    Debug.Log("Show Leaderboard clicked");

    if (Social.localUser.authenticated)
    {

      // Goes through the Play Games instance directly, while ShowAchievements goes through the
      // Social facade; both reach the active platform.
      GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();

      // Counts screen visits in this key. It is bumped only when the player was already signed in;
      // the sign-in branch below opens the screen without counting.
      ObscuredPrefs.SetInt ("gamecenter_visits_this_session", ObscuredPrefs.GetInt("gamecenter_visits_this_session")+1);

    }
    else
    {

      //If user is not authenticated, try to authenticate
      Social.localUser.Authenticate((bool success) => {
        if(success){
          GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
          
        } else {
          Debug.Log("You've failed to log in");
        }
      });

    }
  }

  public void ShowAchievements ()
  {
    Debug.Log("Show Achievements clicked");

    if (Social.localUser.authenticated)
    {
      Social.ShowAchievementsUI();
      ObscuredPrefs.SetInt ("gamecenter_visits_this_session", ObscuredPrefs.GetInt("gamecenter_visits_this_session")+1);
    }
    else
    {

      //If user is not authenticated, try to authenticate
      Social.localUser.Authenticate((bool success) => {
        if(success){
          Social.ShowAchievementsUI();
          
        } else {
          Debug.Log("You've failed to log in");
        }
      });

    }
  }


  public void ReportScore (long score)
  {
    //achievement & leaderboard ids:  iOS and Android = same

    Debug.Log("Reporting score " + score + " on leaderboard " + iOSLeaderboardScore);
    
    // The lambda captures score, so the callback logs the value that was sent even though the
    // report finishes later.
    Social.ReportScore(score, iOSLeaderboardScore, (bool success) => {
      //handle success or failure
      Debug.Log(success ? "Reported score successfully" : "Failed to report score");
      Debug.Log("New Score: " + score);
    });
    
  }

  public void ReportTotal (long total)
  {
    // achievement & leaderboard ids: iOS and Android = same 
    
    Debug.Log("Reporting total " + total + " on leaderboard " + iOSLeaderboardTotal);
    
    Social.ReportScore(total, iOSLeaderboardTotal, (bool success) => {
      Debug.Log(success ? "Reported total successfully" : "Failed to report total");
      Debug.Log("New Total: " + total);
    });

  }

    public void ReportKills (long kills)
  {
    // achievement & leaderboard ids: iOS and Android = same 

    
    Debug.Log("Reporting total " + kills + " on leaderboard " + iOSLeaderboardKills);
    
    Social.ReportScore(kills, iOSLeaderboardKills, (bool success) => {
      Debug.Log(success ? "Reported kills successfully" : "Failed to report kills");
      Debug.Log("New kills: " + kills);
    });
    
  }


  //USED FOR THE MOST OF THE UNLOCKS - ID IS MANUAL, PROGRESS IS AUTOMATIC - no progress bar displayed
  public void UnlockAchievement (string achievementID)
  {
   
    // Reporting 100 percent completes the achievement in one step. Nothing checks whether it is
    // already unlocked, so each call reports it again.
    Social.ReportProgress(achievementID, 100.0f, (bool result) => {
          if (result) {
                Debug.Log("Successfully reported achievement progress " +achievementID);
          }
          else {
                Debug.Log("Failed to report achievement " +achievementID);
            }
        });

  }

  public void CheckAchievements()
  {

    // The result is logged before the branch because nothing is unlocked when the player is signed
    // out.
    Debug.Log("Check Achievements, checking if user authenticated(ios/android): " + Social.localUser.authenticated); 

    if (Social.localUser.authenticated) {

        
                // Each condition is a separate if, so one call can unlock several tiers. For
                // example, a best of 60 passes both 5 and 50 and unlocks Rookie and ProDeliverer.
                // Conditions met on an earlier call are reported again.
                if ( ObscuredPrefs.GetInt ("best") >= 5)
                   UnlockAchievement(Rookie);


                if ( ObscuredPrefs.GetInt ("best") >= 50)
                   UnlockAchievement(ProDeliverer);


                if (ObscuredPrefs.GetBool ("3x3"))
                   UnlockAchievement(ThreeByThree);


                if (ObscuredPrefs.GetInt("NoChargers") >= 10)
                    UnlockAchievement(IDontWantToHurtThem);


                // The four gamesplayed tiers stack. With 600 games, EndlessRunner (10),
                // HardcoreGamer (100) and PlayOnPlayer (500) are reported, but MasterOfDisaster
                // (1000) is not.
                if (ObscuredPrefs.GetInt ("gamesplayed") >= 10)
                    UnlockAchievement(EndlessRunner);


                if (ObscuredPrefs.GetInt ("gamesplayed") >= 100)
                    UnlockAchievement(HardcoreGamer);


                if (ObscuredPrefs.GetInt ("gamesplayed") >= 500)
                    UnlockAchievement(PlayOnPlayer);


                if (ObscuredPrefs.GetInt ("gamesplayed") >= 1000)
                    UnlockAchievement(MasterOfDisaster);


                if (ObscuredPrefs.GetInt ("total") >= 1000)
                    UnlockAchievement(Transporter);


                if (ObscuredPrefs.GetInt ("total") >= 2500)
                    UnlockAchievement(KingOfDeliveries);


                if (ObscuredPrefs.GetInt ("total") >= 5000)
                    UnlockAchievement(MasterOfDeliveries);


                if (ObscuredPrefs.GetBool ("10x3"))
                    UnlockAchievement(DeliveryGuy);


                if (ObscuredPrefs.GetBool ("15x3"))
                    UnlockAchievement(RunningHero);


                // ZombiesKilledOneGame and SuperMoveOneGame are per-run counters, while
                // ZombiesKilledTotal and ChargersCollected are checked against the running totals
                // further down.
                if (ObscuredPrefs.GetInt ("ZombiesKilledOneGame") >= 50)
                    UnlockAchievement(ContractKiller);


                if (ObscuredPrefs.GetInt ("Combo") >= 8)
                    UnlockAchievement(Destroyer);


                if (ObscuredPrefs.GetInt ("Combo") >= 12)
                    UnlockAchievement(KillemAll);


                if (ObscuredPrefs.GetInt ("HeroesUpgraded") >= 5)
                    UnlockAchievement(PimpMyHero);


                if (ObscuredPrefs.GetInt ("HeroesUpgraded") >= 10)
                    UnlockAchievement(ArmyOfSlayers);

                if (ObscuredPrefs.GetInt ("HeroesUpgraded") >= 20)
                    UnlockAchievement(CantStopUs);


                if (ObscuredPrefs.GetInt ("HeroesUpgraded") >= 30)
                    UnlockAchievement(BigSpender);


                if (ObscuredPrefs.GetInt ("coins") >= 10000)
                    UnlockAchievement(TreasureChest);


                if ( ObscuredPrefs.GetInt ("SuperMoveOneGame") >= 5)
                   UnlockAchievement(FinishThem);



                if (ObscuredPrefs.GetInt ("SuperMoveOneGame") >= 10)
                   UnlockAchievement(Fatality);



                // Both flags must be true. These keys have the same numeric string form that
                // GiftController uses to mark a character as unlocked.
                if (ObscuredPrefs.GetBool ("23") && ObscuredPrefs.GetBool ("24"))
                   UnlockAchievement(DynamicDuo);

                if ( ObscuredPrefs.GetInt ("ChargersCollected") >= 250)
                   UnlockAchievement(FullRefund);


                if ( ObscuredPrefs.GetInt ("ChargersCollected") >= 500)
                   UnlockAchievement(TheCollector);


                if ( ObscuredPrefs.GetInt ("ClawMachineUses") >= 50)
                   UnlockAchievement(SteadyHand);


                if ( ObscuredPrefs.GetInt ("ClawMachineUses") >= 200)
                   UnlockAchievement(LuckyHand);


                if ( ObscuredPrefs.GetInt ("ZombiesKilledTotal") >= 1000)
                   UnlockAchievement(Killer);


                if ( ObscuredPrefs.GetInt ("ZombiesKilledTotal") >= 2000)
                   UnlockAchievement(Assassin);


                if ( ObscuredPrefs.GetInt ("ScoreWithoutSuperMove") >= 10)
                   UnlockAchievement(ShowOff);


                if ( ObscuredPrefs.GetInt ("ScoreWithoutSuperMove") >= 15)
                   UnlockAchievement(GhostWarrior);


    }

  }

  /// <summary>
  /// On a successful sign-in, this starts two independent asynchronous loads: the achievement list
  /// and the scores of the main leaderboard. Each result goes to its own callback below, and a
  /// failed sign-in only logs.
  /// </summary>
  void ProcessAuthentication (bool success) {
    if (success) {
        Debug.Log("Authenticated, checking achievements");

        // Request loaded achievements, and register a callback to process them
        Social.LoadAchievements(ProcessLoadedAchievements);

        Social.LoadScores(iOSLeaderboardScore, ProcessLoadedScores);
    }
    else
        Debug.Log("Failed to authenticate");
  }


  // This function gets called when the LoadAchievement call completes
  void ProcessLoadedAchievements (IAchievement[] achievements) {
    // An empty array is logged as an error. Otherwise only the count is logged, and nothing from
    // the loaded data is stored.
    if (achievements.Length == 0)
        Debug.Log("Error: no achievements found");
    else
        Debug.Log("Got " + achievements.Length + " achievements");
      
  }

  // This function gets called when the LoadScores call completes
  void ProcessLoadedScores(IScore[] scores) {
    // As with achievements, only the number of returned scores is logged.
    if (scores.Length == 0)
        Debug.Log("Error: no scores found");
    else
        Debug.Log("Got " + scores.Length + " scores");

  }






//handlers
  void serviceNotReadyHandler(string error)
  {
    // The error text passed in is not logged, only a fixed message.
    Debug.Log("Service is not ready");
  }

  void serviceReadyHandler()
  {
    Debug.Log("Service is ready");
  }

  void submitScoreSucceeded(string leaderboardId)
  {
  }

  void submitScoreFailed(string leaderboardId, string error)
  {
  }

  void updateAchievementSucceeded(string achievementId)
  {
    Debug.Log("unlocking amazon achievement succeeded");
  }

  void updateAchievementFailed(string achievementId, string error)
  {
    Debug.Log("unlocking amazon achievement failed " + error);
  }

}
