/*
 * Keeps one interstitial ad loaded and shows it on request, with a rate limit. Update retries
 * loading every AdCheckTime seconds while no ad is loaded. ShowAd only shows an ad when at least
 * MinAdShowTime seconds have passed since the last one.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour 
{
    public static AdManager Instance;
    public string AdId;
    private InterstitialAd interstitial;
    private AdRequest request;

    public float MinAdShowTime = 90;
    private float counter = 0;
    public float AdCheckTime = 5;

    /// <summary>
    /// Starts above the default MinAdShowTime of 90, so the first ShowAd call can show at once if
    /// an ad is loaded.
    /// </summary>
    private float shownAdCounter = 100;

	// Use this for initialization
	void Awake () 
    {
        Instance = this;
        interstitial = new InterstitialAd(AdId);
        
        // Create an empty ad request.
        request = new AdRequest.Builder().Build();
        CheckAd();
	}

    void Update()
    {
        counter += Time.deltaTime;
        shownAdCounter += Time.deltaTime;
        if (counter >= AdCheckTime)
        {
            CheckAd();
            counter = 0;
        }
    }

    private void CheckAd()
    {
        if (!interstitial.IsLoaded())
        {
            PrepareAd();
        }
    }

    private void PrepareAd()
    {
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void ShowAd()
    {
        if (shownAdCounter >= MinAdShowTime)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                shownAdCounter = 0;
            }
        }
    }
}
