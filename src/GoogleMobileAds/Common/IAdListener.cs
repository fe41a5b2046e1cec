/*
 * Declares callbacks an implementer fires for each ad lifecycle event; only the failure callback
 * carries a message.
 */
namespace GoogleMobileAds.Common
{

    internal interface IAdListener
    {
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
