using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    // This is a Factory class for creating platform specific Google Mobile Ads
    // clients, which handle all of the communication with the native Google
    // Mobile Ads SDKs.
    internal class GoogleMobileAdsClientFactory
    {
        /// <summary>
        /// Always returns the Android clients; this factory picks no other platform.
        /// </summary>
        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(
            IAdListener listener)
        {
            return new GoogleMobileAds.Android.AndroidInterstitialClient(listener);
        }

        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(
            IAdListener listener)
        {
            return new GoogleMobileAds.Android.AndroidBannerClient(listener);
        }
    }
}
