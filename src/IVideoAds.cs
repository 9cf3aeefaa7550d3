/*
 * Video ads: checks that one can play, then plays it and reports a ShowResult.
 */
using System;
using UnityEngine.Advertisements;

public interface IVideoAds
{
    bool CanShowVideo();

    void ShowVideo(Action<ShowResult> completed);
}
