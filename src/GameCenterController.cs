/*
 * Connects the game to the platform's social service and keeps that connection object alive across
 * scene loads. Start begins asynchronous authentication, and only a successful result triggers
 * loading the achievements and the score leaderboard, whose results are just logged as counts. The
 * public methods report full achievement progress and leaderboard scores, and open the leaderboard
 * or achievements screens. Both screen-opening methods add one to the same counter stored in
 * ObscuredPrefs. Static string fields hold the two leaderboard IDs and the uniform ID strings "1"
 * through "37".
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
public class GameCenterController : MonoBehaviour {

	/// <summary>
	/// Used by ProcessAuthentication to load scores and by ShowLeaderboard.
	/// </summary>
	public static string leaderboardIDscore = "com.ixbedor.touchdownhero.Score";
	public static string leaderboardIDtotal = "com.ixbedor.touchdownhero.Total";

	// name of uniforms id

	public static string GoldenUnitUniform = "1";
	public static string CityofLakesUniform = "2";
	public static string RainCityUniform = "3";
	public static string DTownUniform = "4";
	public static string BigDUniform = "5";
	public static string CityofNationsUniform = "6";
	public static string IronCityUniform = "7";
	public static string CircleCityUniform = "8";
	public static string ValleyoftheSunUniform = "9";
	public static string TitletownUSAUniform = "10";
	public static string Omen = "11";
	public static string Punk = "12";
	public static string Champion = "13";
	public static string MrTouchdown = "14";
	public static string TouchdownHero = "15";
	public static string MotownUniform = "16";
	public static string QueenCityUniform = "17";
	public static string BmoreUniform = "18";
	public static string CinCityUniform = "19";
	public static string BigAppleUniform = "20";
	public static string TheCityUniform = "21";
	public static string WindyCityUniform = "22";
	public static string OTownUniform = "23";
	public static string CapitalCityUniform = "24";
	public static string BigGuavaCityUniform = "25";
	public static string MagicCityUniform = "26";
	public static string JaxCityUniform = "27";
	public static string PhillyUniform = "28";
	public static string HeartOfAmericaUniform = "29";
	public static string SaintCityUniform = "30";
	public static string NickelCityUniform = "31";
	public static string ATownUniform = "32";
	public static string MusicCityUniform = "33";
	public static string SiliconBeachUniform = "34";
	public static string BayouCityUniform = "35";
	public static string MoundCityUniform = "36";
	public static string ForestCityUniform = "37";

	void Start () {
	
		// Keeps this object through scene loads, so the asynchronous callbacks below still reach a
		// live object and the public methods stay callable from later scenes.
		DontDestroyOnLoad(gameObject);
		// Authentication finishes later; ProcessAuthentication receives only a success flag, and
		// nothing else here waits for it.
		Social.localUser.Authenticate(ProcessAuthentication);
		// This call is specific to GameCenterPlatform and makes the system banner appear when a
		// reported achievement reaches completion.
		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

	}

	void ProcessAuthentication(bool success){
		if(success){
			Debug.Log ("Authenticated, checking achievements");
			// Both loads start only after a successful login, and their callbacks only log how
			// many entries came back.
			Social.LoadAchievements(ProcessLoadedAchievements);

			Social.LoadScores(leaderboardIDscore, ProcessLoadedScores);
		} else{
			Debug.Log ("Failed to authenticate");
		}
	}

	void ProcessLoadedAchievements(IAchievement[] achievements){

		// An empty array is logged as an error but changes no state.
		if(achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		}
		else{
			Debug.Log ("Got "+achievements.Length+" achievements");
		}
	}

	void ProcessLoadedScores(IScore[] scores){

		if(scores.Length == 0) {
			Debug.Log ("Error: no scores found");
		}
		else{
			Debug.Log ("Got "+scores.Length+" scores");
		}
	}

	public void UnlockAchievement(string achievementID){
		// Progress is a percentage, so 100.0f marks the achievement as fully unlocked in one
		// report.
		Social.ReportProgress(achievementID, 100.0f, result =>{
			if(result){
				Debug.Log ("Successfully reported achievement progress "+achievementID);
			}
			else{
				Debug.Log ("Failed to report achievement "+achievementID);
			}
		});
	}

	public void UnlockAchievementTest(){

		Debug.Log ("Golden Unit Uniform Achievement test");

	}

	public void ReportScoreTest(){

		ReportScore (8, "1");
		ReportScore (18, "2");
		Debug.Log ("Report Score test, score: 8, total: 18");
	}

	public void ReportScore(long score, string leaderboardID){
		Debug.Log ("Reporting score "+ score+" on leaderboard "+leaderboardID);
		// The lambda captures the score argument, so "New Score" logs the value that was sent, not
		// a value read back from the service.
		Social.ReportScore (score, leaderboardID, success =>{
			Debug.Log (success ? "Reported score successfully" : "Failed to report score");
			Debug.Log ("New Score: " + score);
		});
	}
	
	public void ShowLeaderboard(){

		Social.CreateLeaderboard ();
		Social.CreateLeaderboard().id = leaderboardIDscore;
		// Opens the platform's own leaderboard screen.
		Social.ShowLeaderboardUI();
		// This reads the stored counter, adds one and writes it back. With no stored key, GetInt
		// gives 0, so the first visit stores 1.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gamecenter_visits_this_session", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gamecenter_visits_this_session")+1);

	}

	public void ShowAchievements(){

		Social.ShowAchievementsUI();
		// This is the same counter ShowLeaderboard increments, so it counts visits to both screens
		// together.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gamecenter_visits_this_session", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gamecenter_visits_this_session")+1);

	}

}
