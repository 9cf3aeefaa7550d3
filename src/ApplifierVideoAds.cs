/*
 * Wraps Unity Ads behind the IVideoAds interface so callers can check readiness and play a video
 * ad without touching the Advertisement API directly.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ApplifierVideoAds : IVideoAds
{
    public ApplifierVideoAds()
    {
        // On unsupported platforms nothing is initialized, and CanShowVideo then always returns
        // false.
        if (!Advertisement.isSupported)
            return;

        Advertisement.allowPrecache = true;
		var configuration = Configurator.Instance.PlatformConfiguration;
        // The second argument is test mode, so real ads are requested.
        Advertisement.Initialize(configuration.unityAdsID, false);
    }
    public bool CanShowVideo()
    {
        return Advertisement.isSupported && Advertisement.isReady(null);
    }
    public void ShowVideo(System.Action<ShowResult> completed)
    {
        ShowOptions option = new ShowOptions();
        option.pause = true;
        // The wrapper lets callers pass a null completion action without the ad result callback
        // failing.
        option.resultCallback = result =>
                                    {
                                        if (completed != null)
                                            completed(result);
                                    };

        
        Advertisement.Show(null,option);
    }
}
