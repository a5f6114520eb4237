/*
 * Runs the end-of-game bookkeeping each time this component is enabled. It plays the game-over
 * sound and lets GameStats compute the finished game's figures. It then reads and rewrites
 * ObscuredPrefs values for personal bests, lifetime totals, the ad and rating counters, the
 * running average score, three streak challenges and the most-played character. The three
 * challenge checks each compare GameStats.CurrentScore with a threshold and keep their own streak
 * counter in prefs. When the social user is signed in, results go out through gameCenterImpl, and
 * SendCustomEvent sends one analytics event built from the same GameStats values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System;

public class GameOverUpdateScript : MonoBehaviour
{

    public NewBest newBest;
    public GameCenterImplementation gameCenterImpl;
    public EveryplayController everyplayController;

    /// <summary>
    /// CalculateStats is called before any GameStats value is read, and all of the work runs again
    /// on every enable of this object.
    /// </summary>
    void OnEnable()
    {
        SoundManagerScript.GetInstance().PlayGameOver();

        GameStats.CalculateStats();


        // GET HIGH SCORE

        ObscuredInt score = ObscuredPrefs.GetInt("best");
        // The comparison is strictly greater, so tying the stored best neither rewrites it nor
        // calls SetNewBest. The new best is saved at once, before SetNewBest runs.
        if (GameStats.CurrentScore > score)
        {
            ObscuredPrefs.SetInt("best", GameStats.CurrentScore);
            ObscuredPrefs.Save();
            Debug.Log("NEW BEST! : " + ObscuredPrefs.GetInt("best"));
            newBest.SetNewBest();
        }

        // GET COINS BEST

        int coinsBest = ObscuredPrefs.GetInt("coinsBest");
        // The coin and kill bests follow the same strictly-greater rule, but nothing is saved
        // here; they are written to storage by the Save call further down.
        if (GameStats.CoinsThisGame > coinsBest)
        {
            ObscuredPrefs.SetInt("coinsBest", GameStats.CoinsThisGame);
            Debug.Log("NEW BEST COINS! : " + ObscuredPrefs.GetInt("coinsBest"));
        }

        // GET ZOMBIES BEST

        int zombiesBest = ObscuredPrefs.GetInt("zombiesBest");
        if (GameStats.ZombiesKilledThisGame > zombiesBest)
        {
            ObscuredPrefs.SetInt("zombiesBest", GameStats.ZombiesKilledThisGame);
            Debug.Log("NEW BEST ZOMBIES! : " + ObscuredPrefs.GetInt("zombiesBest"));
        }

        // IsNotFirstLaunch is set on every game over. The ad counter that follows grows with the
        // score: under 4 adds 0.5, 4 through 9 adds 1, over 9 adds 2, so a game scoring 7 adds 1.
        AppSettings.IsNotFirstLaunch = true;

        // SET GAMES TO INTER AD
        if (GameStats.CurrentScore < 4)
            ObscuredPrefs.SetFloat("gamesToAd", ObscuredPrefs.GetFloat("gamesToAd") + 0.5f);
        else if (GameStats.CurrentScore > 9)
            ObscuredPrefs.SetFloat("gamesToAd", ObscuredPrefs.GetFloat("gamesToAd") + 2);
        else
            ObscuredPrefs.SetFloat("gamesToAd", ObscuredPrefs.GetFloat("gamesToAd") + 1);

        // WRITE TOTAL SCORE
        ObscuredPrefs.SetInt("total", ObscuredPrefs.GetInt("total") + GameStats.CurrentScore);
        // Each lifetime total adds this game's value to the stored one, and a key that was never
        // written reads as 0.
        ObscuredPrefs.SetInt("totalCoins", ObscuredPrefs.GetInt("totalCoins") + GameStats.CoinsThisGame);
        ObscuredPrefs.SetInt("totalZombiesKilled", ObscuredPrefs.GetInt("totalZombiesKilled") + GameStats.ZombiesKilledThisGame);

        // SET AVERAGE SCORE
        float oldAverageScore = ObscuredPrefs.GetFloat("average_score");

        // Running mean that treats "gamesplayed" as a count that already includes this game. With
        // an old average of 6, gamesplayed 4 and a score of 10, the result is (6*3+10)/4 = 7.
        ObscuredPrefs.SetFloat("average_score", ((oldAverageScore * (ObscuredPrefs.GetInt("gamesplayed") - 1f)) + GameStats.CurrentScore) / ObscuredPrefs.GetInt("gamesplayed"));

        Debug.Log("AVERAGE SCORE = " + ObscuredPrefs.GetFloat("average_score"));

        // The rating counter only advances while "rate" is 0 or 2; any other value leaves it
        // unchanged.
        if (ObscuredPrefs.GetInt("rate") == 0 || ObscuredPrefs.GetInt("rate") == 2)
        {
            int gamesToRate = ObscuredPrefs.GetInt("gamesToRate");
            ObscuredPrefs.SetInt("gamesToRate", gamesToRate + 1);
        }

        // CHALLENGES

        if (!ObscuredPrefs.GetBool("15x3"))
        {
            // Each challenge is checked only until its flag is set, so a completed challenge's
            // streak counter stops changing. One score of 16 advances all three unfinished streaks
            // at once.
            CheckFor3x15();
        }

        if (!ObscuredPrefs.GetBool("10x3"))
        {
            CheckFor3x10();
        }

        if (!ObscuredPrefs.GetBool("3x3"))
        {
            CheckFor3x3();
        }

        // SAVE ALL PREFS

        ObscuredPrefs.Save();

        // WP8 GAME CENTER
        if (Social.localUser.authenticated)
        {
            // These calls run after Save, so the totals read back already include this game.
            gameCenterImpl.CheckAchievements();
            gameCenterImpl.ReportScore(GameStats.CurrentScore);
            gameCenterImpl.ReportTotal(ObscuredPrefs.GetInt("total"));
            gameCenterImpl.ReportKills(ObscuredPrefs.GetInt("totalZombiesKilled"));
        }

        // FAVORITE CHARACTER
        ObscuredPrefs.SetInt("played_as_" + AppSettings.ActualPlayerSkin.ToString(), ObscuredPrefs.GetInt("played_as_" + AppSettings.ActualPlayerSkin.ToString()) + 1);

        // The favorite character is the index with the most recorded games, counted over indices 0
        // to CharactersAmount-1 after the current skin's count has been raised by one.
        List<int> playedList = new List<int>();
        for (int i = 0; i < AppSettings.CharactersAmount; i++)
        {
            playedList.Add(ObscuredPrefs.GetInt("played_as_" + i.ToString()));
        }

        // IndexOf returns the first match, so a tie goes to the lowest index. Max throws on an
        // empty list, so CharactersAmount must be at least 1.
        int picked = playedList.Max();
        int indexMax = playedList.IndexOf(picked);

        ObscuredPrefs.SetInt("favorite_character", indexMax);



        // UNITY ANALYTICS EVENT SENDING

        SendCustomEvent();

        NotificationControllerAndroid.cancelNotifications = true;



    }

    /// <summary>
    /// Builds one analytics event from GameStats and prefs. The character name comes from the
    /// "currentSkin" pref, and average_score is the value just written in OnEnable.
    /// </summary>
    private void SendCustomEvent()
    {
        // SEND UNITY ANALYTICS CUSTOM EVENT

        string characterName = "character" + ObscuredPrefs.GetInt("currentSkin").ToString();
        int deliveriesMade = GameStats.CurrentScore;
        int superMoves = GameStats.SuperMovesThisGame;
        int combo = GameStats.BestCombo;
        int zombiesKilled = GameStats.ZombiesKilledThisGame;
        int coinsCollected = GameStats.CoinsThisGame;

        Debug.Log("SENDING GAME OVER EVENT");

        UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("Game_Over_Event", new Dictionary<string, object>
            {
                 { "current_character", characterName },
                 { "deliveries", deliveriesMade },
                 { "super_moves", superMoves },
                 { "combo", combo},
                 { "zombies_killed", zombiesKilled},
                 { "coins_collected", coinsCollected},
                 { "did_retry", AppSettings.IsLevelRestarted },
                 { "current_coins", ObscuredPrefs.GetInt("coins") },
                 { "average_score", ObscuredPrefs.GetFloat("average_score") },
                 { "is_random_character", ObscuredPrefs.GetBool("RandomCharacter") }
             });
    }

    /// <summary>
    /// Tracks consecutive games scoring at least 15: the counter goes up by one on a qualifying
    /// score and drops to 0 otherwise.
    /// </summary>
    void CheckFor3x15()
    {
        int score = GameStats.CurrentScore;
        int plus = ObscuredPrefs.GetInt("15tdinarow");

        if (score >= 15)
        {
            ObscuredPrefs.SetInt("15tdinarow", plus + 1);

        }
        else
        {
            ObscuredPrefs.SetInt("15tdinarow", 0);
        }

        // The flag is set on the game that brings the streak to 3. Scores of 15, 20 and 18 give
        // counters 1, 2 and 3, while 15, 9, 16 gives 1, 0, 1.
        if (ObscuredPrefs.GetInt("15tdinarow") >= 3)
        {
            ObscuredPrefs.SetBool("15x3", true);
        }


    }
    /// <summary>
    /// Same streak rule as CheckFor3x15, with a threshold of 10 and its own counter key.
    /// </summary>
    void CheckFor3x10()
    {
        int score = GameStats.CurrentScore;
        int plus = ObscuredPrefs.GetInt("10tdinarow");

        if (score >= 10)
        {
            ObscuredPrefs.SetInt("10tdinarow", plus + 1);

        }
        else
        {
            ObscuredPrefs.SetInt("10tdinarow", 0);
        }

        if (ObscuredPrefs.GetInt("10tdinarow") >= 3)
        {
            ObscuredPrefs.SetBool("10x3", true);
        }


    }

    /// <summary>
    /// Same streak rule again, with a threshold of 3; a score of exactly 3 counts.
    /// </summary>
    void CheckFor3x3()
    {
        int score = GameStats.CurrentScore;
        int plus = ObscuredPrefs.GetInt("3tdinarow");

        if (score >= 3)
        {
            ObscuredPrefs.SetInt("3tdinarow", plus + 1);

        }
        else
        {
            ObscuredPrefs.SetInt("3tdinarow", 0);
        }

        if (ObscuredPrefs.GetInt("3tdinarow") >= 3)
        {
            ObscuredPrefs.SetBool("3x3", true);
        }


    }
}
