using System;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos, through the video ads service made on first use.
/// </summary>
public static class VideoManager
{
    private static IVideoAds ads;

    private static IVideoAds Ads
    {
        get { return ads ?? (ads = new ApplifierVideoAds()); }
    }

    public static bool CanShowVideo()
    {
        return Ads.CanShowVideo();
    }

    public static void ShowVideo(Action<ShowResult> completed)
    {
        Ads.ShowVideo(completed);
    }
}
