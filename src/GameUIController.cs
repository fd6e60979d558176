using UnityEngine;
using System.Collections;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Started by GameScenario during an endless run. Waits up to s_AdLoaderTimeout seconds for
    /// the interstitial and shows it, as SceneController.LoadAds does.
    /// </summary>
    private IEnumerator ShowGameInterstitial()
    {
        if ( AdMob_Manager.LoadInterstitial() )
        {
            float startTime = Time.time;

            while ( AdMob_Manager.IsInterstitialLoaded() == false && Time.time - startTime < SceneController.s_AdLoaderTimeout )
            {
                yield return null;
            }
        }

        AdMob_Manager.ShowInterstitial();
    }
}
