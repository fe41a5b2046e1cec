namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Platform-specific banner implementation; CreateBannerView must come before loading, showing
    /// or hiding.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        // Create a banner view.
        void CreateBannerView(string adUnitId,
                              AdSize adSize,
                              AdPosition position);

        // Load an ad on the banner view.
        void LoadAd(AdRequest request);

        // Show the banner view.
        void ShowBannerView();

        // Hide the banner view.
        void HideBannerView();

        // Destroy the banner view.
        void DestroyBannerView();
    }
}
