// Stand-in for Google Mobile Ads: a plain ad service whose banner shows and hides, printing each,
// and whose interstitial loads at once, plays when shown and closes on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public static int Created;
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) { Created++; }
        public void LoadAd(AdRequest request) { Show(); }
        public void Show() { IsShown = true; Engine.Output.WriteLine("Ads: banner shown"); }
        public void Hide() { IsShown = false; Engine.Output.WriteLine("Ads: banner hidden"); }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdClosed;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        /// <summary>
        /// Loads at once and never fails, unlike Google Mobile Ads, whose interstitial loads over
        /// the network and can raise AdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded) return;
            Engine.Output.WriteLine("Ads: interstitial shown");
            var player = new GameObject("Interstitial").AddComponent<Player>();
            player.ad = this;
        }

        class Player : MonoBehaviour
        {
            public InterstitialAd ad;
            void Awake() { DontDestroyOnLoad(gameObject); }
            /// <summary>
            /// Closes on the next frame, not when the user dismisses the ad.
            /// </summary>
            void Update()
            {
                Destroy(gameObject);
                if (ad.AdClosed != null) ad.AdClosed(ad, EventArgs.Empty);
            }
        }

        public void Destroy() { loaded = false; }
    }
}
