namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Platform interstitial implementation; check IsLoaded before ShowInterstitial, creating the
    /// ad first.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Interstitial creation.
        void CreateInterstitialAd(string adUnitId);

        // Load an ad.
        void LoadAd(AdRequest request);

        // Check if interstitial ad is loaded.
        bool IsLoaded();

        // Show the interstitial.
        void ShowInterstitial();

        // Destroy the interstitial.
        void DestroyInterstitial();
    }
}
