/// <summary>
/// The interstitial ad: made once, shown on demand or on every SHOW_ADS_COUNT-th call, and made
/// again after it closes.
/// </summary>
public static class ShowFullScreenAds
{
    private static FullscreenAdsWrapper ads;
    private static int count;

    public static void CreateAds()
    {
        if (ads != null)
        {
            return;
        }
        var configuration = Configurator.Instance.PlatformConfiguration;
        ads = new FullscreenAdsWrapper(configuration.admobInterstitialID);
        ads.AdClosed += wrapper => ads = null;
    }

    /// <summary>
    /// Shows the interstitial and returns it, so callers can wait for its closing.
    /// </summary>
    public static FullscreenAdsWrapper LoadFullScreen()
    {
        CreateAds();
        var shown = ads;
        shown.Show();
        return shown;
    }

    public static void ShowAdsOnCount()
    {
        count++;
        if (count % Constants.Default.SHOW_ADS_COUNT == 0)
        {
            LoadFullScreen();
        }
    }
}
