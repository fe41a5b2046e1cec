// Stand-in for the ad network (the Google Mobile Ads Android clients): no network is reached. A
// load with an ad unit id makes an ad ready, one without fails; showing prints that it was shown
// and uses it up. Written from src/'s client interfaces and factory.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
	internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		readonly IAdListener listener;
		string adUnitId;
		bool ready;

		public AndroidInterstitialClient(IAdListener listener) { this.listener = listener; }

		public void CreateInterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request)
		{
			if (string.IsNullOrEmpty(adUnitId))
			{
				listener.FireAdFailedToLoad("no ad unit id");
				return;
			}
			ready = true;
			listener.FireAdLoaded();
		}

		public bool IsLoaded() => ready;

		public void ShowInterstitial()
		{
			if (!ready) return;
			ready = false;
			Console.WriteLine("Interstitial ad shown: " + adUnitId);
			listener.FireAdOpened();
			listener.FireAdClosing();
			listener.FireAdClosed();
		}

		public void DestroyInterstitial() => ready = false;
	}

	internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		readonly IAdListener listener;
		string adUnitId;
		bool loaded, shown;

		public AndroidBannerClient(IAdListener listener) { this.listener = listener; }

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request)
		{
			loaded = !string.IsNullOrEmpty(adUnitId);
			if (loaded) listener.FireAdLoaded();
			else listener.FireAdFailedToLoad("no banner view");
		}

		public void ShowBannerView()
		{
			if (loaded && !shown) Console.WriteLine("Banner ad shown: " + adUnitId);
			shown = loaded;
		}

		public void HideBannerView() => shown = false;
		public void DestroyBannerView() => loaded = shown = false;
	}
}
