/*
 * Keeps one AdMob bottom banner across scenes, shown on StartMenu, Loading and MapMenu and hidden
 * elsewhere; the first show creates and loads it, later shows reuse it.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class BannerAds : MonoBehaviour {
	/// <summary>
	/// Static, so all callers share one banner.
	/// </summary>
	private static BannerView bannerView;

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void OnLevelWasLoaded(int level) {
		if (Application.loadedLevelName == "StartMenu" ||Application.loadedLevelName == "Loading" ||Application.loadedLevelName == "MapMenu" )
		{
			ShowAd();
		}
		else
		{
			HideAd();
		}
		// Runs on every scene load, banner shown or not.
		ShowFullScreenAds.CreateAds();
	}

	public static void ShowAd()
	{
		ShowOtherAd();
	}
	
	public static void HideAd()
	{
		HideOtherAd();
	}

	private static void HideOtherAd()
	{
		// Hiding before any show does nothing.
		if(bannerView != null)
		{
			bannerView.Hide();
		}
	}

	private static void ShowOtherAd()
	{
		PlatformConfiguration configuration  = Configurator.Instance.PlatformConfiguration;

		if(bannerView == null)
		{
			
			bannerView = new BannerView(configuration.admobBannerID, AdSize.Banner, AdPosition.Bottom);
			
			AdRequest request = new AdRequest.Builder().Build();
			
			bannerView.LoadAd(request);
		}
		else
		{
			bannerView.Show();
		}
	}
}
