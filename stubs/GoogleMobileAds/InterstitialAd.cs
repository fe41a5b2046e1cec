// Stand-in for the Google Mobile Ads plug-in's API half (InterstitialAd, AdRequest, AdSize): it works
// through src/'s GoogleMobileAdsClientFactory and client interfaces, and the ad network is the
// stand-in in AndroidClients.cs. Written from what AdManager and the interfaces call.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public int Width, Height;
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class InterstitialAd : IAdListener
	{
		readonly IGoogleMobileAdsInterstitialClient client;

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request) => client.LoadAd(request);
		public bool IsLoaded() => client.IsLoaded();
		public void Show() => client.ShowInterstitial();

		void IAdListener.FireAdLoaded() => AdLoaded?.Invoke(this, EventArgs.Empty);
		void IAdListener.FireAdFailedToLoad(string message) => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
		void IAdListener.FireAdOpened() => AdOpened?.Invoke(this, EventArgs.Empty);
		void IAdListener.FireAdClosing() => AdClosing?.Invoke(this, EventArgs.Empty);
		void IAdListener.FireAdClosed() => AdClosed?.Invoke(this, EventArgs.Empty);
		void IAdListener.FireAdLeftApplication() => AdLeftApplication?.Invoke(this, EventArgs.Empty);
	}
}
