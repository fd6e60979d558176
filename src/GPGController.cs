/*
 * Starts Google Play Games in a persistent singleton, signs the player in, and keeps two
 * leaderboard records in PlayerPrefs. The submit methods store and report a score only when it
 * beats the stored record, and GetBestScore reads the same keys back.
 */
using UnityEngine;

public class GPGController : MonoBehaviour {

    public static GPGController s_Instance;

    void Awake()
    {
        if (!s_Instance)
        {
            s_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
		{
			Destroy(this.gameObject);
        }

        // Destroy does not end Awake, so activation runs on every Awake, duplicates included.
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if(success)
            {
                Debug.Log("Google Play Games Authenticated");
            }
            else
            {
                Debug.Log("Google Play Games NOT Authenticated");
            }
        });
    }

    public static void SubmitScoreBestRun(int score)
    {
        // Best run keeps the lowest score, and a stored 0 (also what GetInt returns for a missing
        // key) counts as no record: stored 40, score 35 is saved, 50 is skipped.
        if (PlayerPrefs.GetInt("BestRun") > score || PlayerPrefs.GetInt("BestRun") == 0)
        {
            PlayerPrefs.SetInt("BestRun", score);
            PlayerPrefs.Save();
            Social.ReportScore(score, "BEST_RUN_LEADERBOARD_ID", success =>
            {
                return;
            });
        }
    }

    public static void SubmitScoreFirstMistake(int score)
    {
        // First mistake keeps the highest score instead: stored 12, score 15 is saved.
        if (PlayerPrefs.GetInt("FirstMistake") < score || PlayerPrefs.GetInt("FirstMistake") == 0)
        {
            PlayerPrefs.SetInt("FirstMistake", score);
            PlayerPrefs.Save();
            Social.ReportScore(score, "FIRST_MISTAKE_LEADERBOARD_ID", success =>
            {
                return;
            });
        }
    }

    public static void LoadBestRunLeaderboard()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("BEST_RUN_LEADERBOARD_ID");
    }

    public static void LoadFirstMistakeLeaderboard()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("FIRST_MISTAKE_LEADERBOARD_ID");
    }

    /// <summary>
    /// Gives 0 for an unset record or any other mode.
    /// </summary>
    public static int GetBestScore(GameScenario.GameMode gameMode)
    {
        switch(gameMode)
        {
            case GameScenario.GameMode.BESTRUN:
                return PlayerPrefs.GetInt("BestRun");

            case GameScenario.GameMode.FIRSTMISTAKE:
                return PlayerPrefs.GetInt("FirstMistake");

            default:
                return 0;
        }
    }
}
