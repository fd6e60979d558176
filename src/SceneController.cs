/*
 * Keeps one instance alive across scenes and handles navigation. Menu loads show the banner and
 * log a screen name. Mode loads hide the banner, store the chosen mode in s_CurrentMode for the
 * gameplay scripts, and go through the Loader scene. LoadGameplay loads Gameplay asynchronously
 * with activation held back, waits up to s_AdLoaderTimeout seconds for an interstitial, shows it,
 * and then lets the scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour 
{
    public static SceneController s_Instance = null;

    public static GameScenario.GameMode s_CurrentMode = GameScenario.GameMode.MEDITATIVE;

    /// <summary>
    /// Longest wait, in seconds, for the interstitial before gameplay starts anyway.
    /// </summary>
    public static float s_AdLoaderTimeout = 5f;

    private AsyncOperation m_Async;

    /// <summary>
    /// The first instance survives scene loads. Later copies destroy only this component, not their
    /// game object.
    /// </summary>
    void Awake()
    {
        if ( SceneController.s_Instance == null )
        {
            SceneController.s_Instance = this;

            DontDestroyOnLoad( this );
        }
        else
        {
            Destroy( this );
        }
    }

    public static void LoadMoreGames()
    {
        GoogleAnalytics.Instance.LogScreen( "MoreGames" );

        Application.OpenURL( "https://play.google.com/store/apps/developer?id=Example+Studio" );
    }

    public static void RateUs()
    {
        GoogleAnalytics.Instance.LogScreen( "RateUs" );

        Application.OpenURL( "https://play.google.com/store/apps/details?id=com.example.golfindesert" );
    }


    public static void LoadModeSelector()
    {
        AdMob_Manager.ShowBanner();

        GoogleAnalytics.Instance.LogScreen( "SelectGameMode" );

        SceneManager.LoadScene( "GameModeSelector" );
    }

    public static void LoadMainMenu()
    {
        AdMob_Manager.ShowBanner();

        GoogleAnalytics.Instance.LogScreen( "MainMenu" );

        SceneManager.LoadScene( "MainMenu" );
    }

    public static void LoadMeditationMode()
    {
        AdMob_Manager.HideBanner( false );

        SceneController.s_CurrentMode = GameScenario.GameMode.MEDITATIVE;
        SceneManager.LoadScene( "Loader" );
    }

    public static void LoadFirstMistakeMode()
    {
        AdMob_Manager.HideBanner( false );

        SceneController.s_CurrentMode = GameScenario.GameMode.FIRSTMISTAKE;
        SceneManager.LoadScene( "Loader" );
    }

    public static void LoadBestRunMode()
    {
        AdMob_Manager.HideBanner( false );

        SceneController.s_CurrentMode = GameScenario.GameMode.BESTRUN;
        SceneManager.LoadScene( "Loader" );
    }

    /// <summary>
    /// Leaves s_CurrentMode unchanged, so the same mode is played again.
    /// </summary>
    public static void Replay()
    {
        AdMob_Manager.HideBanner( false );

        SceneManager.LoadScene("Loader");
    }

    /// <summary>
    /// Needs s_Instance. The coroutine runs on that persistent object, so it keeps going across the
    /// scene switch.
    /// </summary>
    public static void LoadGameplay()
    {
        GoogleAnalytics.Instance.LogScreen( "Gameplay" + SceneController.s_CurrentMode.ToString() );

        SceneController.s_Instance.m_Async = SceneManager.LoadSceneAsync( "Gameplay" );
        // Loading continues in the background, but the scene will not replace the current one
        // until LoadAds sets this back to true.
        SceneController.s_Instance.m_Async.allowSceneActivation = false;

        SceneController.s_Instance.StartCoroutine( "LoadAds" );
    }
    

    private IEnumerator LoadAds()
    {
        if ( AdMob_Manager.LoadInterstitial() )
        {
            float startTime = Time.time;

            // Polls once per frame. An ad ready at 2 seconds ends the wait early; otherwise the
            // wait gives up at 5 seconds.
            while ( AdMob_Manager.IsInterstitialLoaded() == false && Time.time - startTime < SceneController.s_AdLoaderTimeout )
            {
                yield return null;
            }
        }

        // Called whether or not the wait above succeeded.
        AdMob_Manager.ShowInterstitial();

        yield return null;
        // Collects garbage once, after the ad is shown and before the new scene activates.
        System.GC.Collect();

        m_Async.allowSceneActivation = true;

        yield return null;
    }
}
