using UnityEngine;
using GoogleMobileAds.Api;

//This class allows for easy banner ads and interstitials
//To show a banner simply call AdMob_Manager.ShowBanner();
//call HideBanner() to hide it
//To load an interstitial simply call AdMob_Manager.LoadInterstitial() at around the point where you want to show it
//Then call AdMob_Manager.IsInterstitialLoaded() to check if the interstitial is ready
//If it is call AdMob_Manager.ShowInterstitial() to show it
//Gets rid of otherwise annoying error messages when ad is not ready to show

//To setup simply attach this as AdMob_Manager to an empty game object attached to the first scene in your game
//Make sure the script stays alive between scenes

//Don't forget to replace the Strings in ShowBanner and LoadInterstitial with your proper banner and interstitial ids

public class AdMob_Manager : MonoBehaviour
{
	BannerView m_BannerView;

	//sets minimum time between interstitials loads
    float m_InterstitialTimeout = 120.0f;

    bool m_IsBannerVisible = false;
	
	float m_LastInterstitialTime;

	InterstitialAd m_Interstitial;

	public static AdMob_Manager s_Instance;

	void Awake()
	{
		// The first instance becomes the shared one and survives scene loads; a later copy removes
		// only this component.
		if(!s_Instance)
		{
			s_Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this);
		}
	}
	
	void Start()
	{
        // Backdating by the timeout lets the first LoadInterstitial call pass the two-minute
        // check. For example, at Time.time 3 this stores -117, and 3 - (-117) = 120 is not under
        // 120.
        m_LastInterstitialTime = Time.time - m_InterstitialTimeout;

        ShowBanner(); 
	}

	//use G+ TOOLS for ad unit ids
	//Create a new app, connect it to your Google Play Store version
	//Create 2 new ads 1 for a banner banner 1 for an interstitial
	//Take these IDS and copy them below might need a tweak if these don't work out the box
	public static void ShowBanner()
	{
		string bannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";

        // The banner view and its handlers are created once; later calls only show the existing
        // view, so handlers are never attached twice.
        if(s_Instance.m_BannerView == null)
        {
            s_Instance.m_BannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);

            s_Instance.m_BannerView.OnAdFailedToLoad += s_Instance.HandleOnBannerFailedToLoad;
            s_Instance.m_BannerView.OnAdOpening += s_Instance.HandleOnBannerOpened;
            s_Instance.m_BannerView.OnAdLoaded += s_Instance.HandleOnAdLoaded;

            AdRequest request = new AdRequest.Builder().Build();

            s_Instance.m_BannerView.LoadAd(request);
        }

		s_Instance.m_BannerView.Show();

        s_Instance.m_IsBannerVisible = true;
	}

	public static void HideBanner(bool doNotReloadBanner = false)
	{
        // Unless doNotReloadBanner is set, a new banner ad is requested each time the banner is
        // hidden.
        if(!doNotReloadBanner)
        {
            AdRequest request = new AdRequest.Builder().Build();
            s_Instance.m_BannerView.LoadAd(request);
        }
		
		s_Instance.m_BannerView.Hide();

        s_Instance.m_IsBannerVisible = false;
	}

    public static bool IsBannerVisible()
    {
        return s_Instance.m_IsBannerVisible;
    }

    public static bool LoadInterstitial()
    {
        string interstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";

        // Calls within 120 seconds of the last accepted load return false and request nothing. The
        // timer starts when the load is requested, not when the ad is shown.
        if(Time.time - s_Instance.m_LastInterstitialTime < s_Instance.m_InterstitialTimeout)
            return false;

        s_Instance.m_LastInterstitialTime = Time.time;

        // An interstitial object can be shown only once, so each accepted call destroys the old
        // one and makes a new one with its handlers.
        if(s_Instance.m_Interstitial != null)
            s_Instance.m_Interstitial.Destroy();

        s_Instance.m_Interstitial = new InterstitialAd(interstitialID);

        s_Instance.m_Interstitial.OnAdFailedToLoad += s_Instance.HandleOnInterstitialFailedToLoad;
        s_Instance.m_Interstitial.OnAdOpening += s_Instance.HandleOnInterstitialOpened;

        AdRequest request = new AdRequest.Builder().Build();

        s_Instance.m_Interstitial.LoadAd(request);
		
		return true;
    }

    /// <summary>
    /// Every static call goes through s_Instance, so Awake must have run first. This method and
    /// ShowInterstitial also need an earlier accepted LoadInterstitial to have created the ad.
    /// </summary>
    public static bool IsInterstitialLoaded()
    {
        return s_Instance.m_Interstitial.IsLoaded();
    }

    public static void ShowInterstitial()
    {
        s_Instance.m_Interstitial.Show();
    }

    //--Banner EVENTS--
    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        GoogleAnalytics.Instance.LogEvent("AdMob", "Banner Load Failure", "Error: " + args.Message, 0);
    }

    public void HandleOnBannerOpened(object sender, System.EventArgs args)
    {
        GoogleAnalytics.Instance.LogEvent("AdMob", "Banner Clicked", "CLIENT_ID", 0);
    }

    //Just a debug log
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("AdHandlerLoaded!!!!");
    }
	
    //--Interstitial EVENTS--
    public void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        GoogleAnalytics.Instance.LogEvent("AdMob", "Interstitial Load Failure", "Error: " + args.Message, 0);
    }

    public void HandleOnInterstitialOpened(object sender, System.EventArgs args)
    {
          GoogleAnalytics.Instance.LogEvent("AdMob", "Interstitial Clicked", "CLIENT_ID", 0);
    }
}
