/*
 * Keeps the state of one golf run in static fields so other scripts can read and change it, and
 * Awake resets that state on every scene load. In MEDITATIVE mode the flag offset and both scores
 * are restored from PlayerPrefs and saved again as play goes on. Holes register through AddHole,
 * each stroke calls BallHit, and each stop calls BallStopped. BallStopped hands a holed ball to
 * BallCatched, which moves on to the next hole and refreshes the scoreboard by SendMessage. A run
 * ends either when BESTRUN reaches its stage count or when a FIRSTMISTAKE ball stops outside the
 * hole after a stroke; either way the score is submitted and highScore is shown. Awake must run
 * before any static method, because it creates the lists and sets instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameScenario : MonoBehaviour
{
    public enum GameMode
    {
        MEDITATIVE,
        FIRSTMISTAKE,
        BESTRUN
    }

    /// <summary>
    /// Set in Awake. Static methods reach the audio source, GameUI and highScore through it, so
    /// they need a live scenario object.
    /// </summary>
    public static GameScenario instance { get; private set; }
    //scoreboard
    public static GameObject scoreBoard;
    //highscore
    public GameObject highScore;
    private AudioSource myAudio;
    //holes list
    public static List<GameObject> holes;
    //flags list
    public static List<GameObject> flags;
    //flag offset
    public static int flagOffset;
    //current hole
    public static int currentHole;
    //camera bounds
    public static float minXCamera, maxXCamera;
    //is ball moving
    public static bool isMoving;
    //is ball in hole
    public static bool isInHole;
    /// <summary>
    /// Set by BallCatched and cleared in Awake. While it is true, BallStopped ignores stop reports,
    /// so the same catch cannot be scored twice.
    /// </summary>
    public static bool movingToNewHole;
    //current hole score
    public static int holeScore;
    //total score
    public static int totalScore;

    /// <summary>
    /// Number of caught holes that ends a BESTRUN. In MEDITATIVE, reaching it starts the
    /// interstitial coroutine instead.
    /// </summary>
    public int m_BestRunStageAmount = 12;

    [SerializeField]
    private GameUIController GameUI;

    /// <summary>
    /// Static fields outlive scene loads, so every one of them is reset here. Time.timeScale is
    /// also global, and setting it to 1 undoes any pause left over from an earlier scene.
    /// </summary>
    void Awake()
    {
        //singleton
        instance = this;

        // holes list
        holes = new List<GameObject>();
        // flag list
        flags = new List<GameObject>();
        // just flag offset
        flagOffset = SceneController.s_CurrentMode == GameMode.MEDITATIVE ? PlayerPrefs.GetInt("FlagOffset") : 0;
        //current stage
        currentHole = 0;
        minXCamera = 0;
        maxXCamera = 0;
        isMoving = false;
        isInHole = false;
        movingToNewHole = false;
        //current hole score
        holeScore = SceneController.s_CurrentMode == GameMode.MEDITATIVE ? PlayerPrefs.GetInt("HoleScore") : 0;
        //total score
        totalScore = SceneController.s_CurrentMode == GameMode.MEDITATIVE ? PlayerPrefs.GetInt("TotalScore") : 0;
        //scoreboard
        scoreBoard = GameObject.FindGameObjectWithTag("ScoreBoard");
        myAudio = GetComponent<AudioSource>();
        Debug.Log("Game started");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Sends both updates so the scoreboard shows the values Awake restored before any stroke is
    /// taken.
    /// </summary>
    void Start()
    {
        //update scoreboard
        scoreBoard.SendMessage("UpdateAfterHit");
        scoreBoard.SendMessage("UpdateHoleDone");
    }

    //set hole
    public static void AddHole(GameObject hole)
    {
        if (holes.Count == 0)
            hole.SendMessage("MakeFirst");
        holes.Add(hole);
    }

    //callculate camera bounds
    public static void CalculateXCamera()
    {
        minXCamera = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f, Camera.main.nearClipPlane)).x;
        maxXCamera = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f, Camera.main.nearClipPlane)).x;
    }

    //get fucking ball
    public static void BallOff()
    {
        // Throws if currentHole is not below holes.Count.
        holes[currentHole].SendMessage("SpawnBall");
    }

    public static void DisableCurrentFlag()
    {
        flags[currentHole].SetActive(false);
    }

    /// <summary>
    /// Counts one stroke. In MEDITATIVE the count is saved at once, so strokes survive quitting
    /// partway through a hole.
    /// </summary>
    public static void BallHit()
    {
        holeScore++;
        scoreBoard.SendMessage("UpdateAfterHit");

        if ( SceneController.s_CurrentMode == GameMode.MEDITATIVE )
        {
            PlayerPrefs.SetInt("HoleScore", holeScore);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Steps run in this order: advance currentHole, then add holeScore into totalScore and zero
    /// it. For example, holeScore 3 and totalScore 10 become 0 and 13. Because currentHole is
    /// already advanced, DisableCurrentFlag below acts on the new index.
    /// </summary>
    public static void BallCatched()
    {
        instance.myAudio.Play();

        movingToNewHole = true;
        currentHole++;
        totalScore += holeScore;
        holeScore = 0;

        isInHole = false;

        scoreBoard.SendMessage("UpdateAfterHit");
        scoreBoard.SendMessage("UpdateHoleDone");

        if ( SceneController.s_CurrentMode == GameMode.MEDITATIVE )
        {
            flagOffset++;

            PlayerPrefs.SetInt("FlagOffset", flagOffset );

            PlayerPrefs.SetInt("TotalScore", totalScore);

            PlayerPrefs.SetInt("HoleScore", 0 );

            PlayerPrefs.Save();

            // currentHole only grows within a scene, so this fires once per load: the 12th catch
            // with the default stage count.
            if ( currentHole == instance.m_BestRunStageAmount )
            {
                instance.GameUI.StartCoroutine( "ShowGameInterstitial" );
            }
        }
        // BESTRUN ends on the stage count. Every other catch, including all MEDITATIVE and
        // FIRSTMISTAKE catches, takes the next-level branch.
        if (SceneController.s_CurrentMode == GameMode.BESTRUN && currentHole == instance.m_BestRunStageAmount)
        {
            //Winner
            GPGController.SubmitScoreBestRun(totalScore);
            instance.highScore.SetActive(true);
        }
        else
        {
            //next level
            DisableCurrentFlag();
            Camera.main.SendMessage("SlideCamera");
        }
    }

    /// <summary>
    /// Reloading the scene runs Awake again, which resets all the statics.
    /// </summary>
    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// A holeScore above 0 means at least one stroke was taken on this hole, so in FIRSTMISTAKE a
    /// stop outside the cup loses. In the other modes such a stop does nothing.
    /// </summary>
    public static void BallStopped()
    {
        if (movingToNewHole)
            return;
        Debug.Log("BallStopped");
        if (isInHole)
            BallCatched();
        else
        {
            if (SceneController.s_CurrentMode == GameMode.FIRSTMISTAKE && holeScore > 0)
            {
                Debug.Log("Lost");
                GPGController.SubmitScoreFirstMistake(totalScore);
                instance.highScore.SetActive(true);
            }
        }
    }	
}
