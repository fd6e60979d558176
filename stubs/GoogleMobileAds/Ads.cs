// Stand-in for the Google Mobile Ads plug-in: no ad network is reached; a load succeeds at once,
// unless its interstitial was already shown, and an interstitial that is shown prints a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // position is the game's own AdPosition; nothing is placed on a screen here.
        public BannerView(string adUnitId, AdSize adSize, Enum position) { }

        public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }

        public void Show() { }

        public void Hide() { }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool m_Loaded;
        bool m_Shown;

        public InterstitialAd(string adUnitId) { }

        // An interstitial object is shown once; a load after that fails.
        public void LoadAd(AdRequest request)
        {
            if (m_Shown)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Interstitial already used" });
            else
                m_Loaded = true;
        }

        public bool IsLoaded() { return m_Loaded; }

        // A loaded ad is shown once and used up.
        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            m_Shown = true;
            Console.WriteLine("Interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { }
    }
}
