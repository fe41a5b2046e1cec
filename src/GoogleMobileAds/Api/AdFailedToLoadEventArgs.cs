using System;

namespace GoogleMobileAds.Api {

    // Indicates the reason an ad failed to load.
    public class AdFailedToLoadEventArgs : EventArgs {
        // Returns a String describing the reason the ad failed to load
        public string Message { get; set; }
    }
}
