/*
 * Wraps one Google Mobile Ads interstitial: Create builds a new ad and starts loading it, the load
 * events set cached and raise AdLoaded or AdFailed, and closing the ad raises AdClosed and then
 * tears the ad down. Show does nothing until a load has succeeded, and after a close Create must
 * run again before another ad can be shown.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class FullscreenAdsWrapper
{
	public event Action<FullscreenAdsWrapper> AdLoaded;
	public event Action<FullscreenAdsWrapper> AdFailed;
	public event Action<FullscreenAdsWrapper> AdClosed;

	private InterstitialAd interstitial;
	private bool cached;

	/// <summary>
	/// True once the ad has loaded, until it closes or another is made.
	/// </summary>
	public bool IsAvailable { get { return cached; } }

	public FullscreenAdsWrapper(string admobId)
	{
		Create(admobId);
	}

	public void Show()
	{
		if (cached)
			interstitial.Show();
	}

	public void Create(string admobId) {
		cached = false;
		interstitial = new InterstitialAd(admobId);		

		var request = new AdRequest.Builder().Build();

		interstitial.AdLoaded += (sender, args) => {
			cached = true;
			if (AdLoaded != null)
				AdLoaded(this);
		};

		interstitial.AdClosed += (sender, args) => {
			if (AdClosed != null)
				AdClosed(this);
			Destroy();
		};

		interstitial.AdFailedToLoad += (sender, args) => {
            if (AdFailed != null) {
                AdFailed(this);
            }
		};

		interstitial.LoadAd(request);
	}

	private void Destroy() {
		interstitial.Destroy();
		interstitial = null;
		cached = false;
	}
}
