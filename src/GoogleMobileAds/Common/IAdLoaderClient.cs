using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{

    /// <summary>
    /// Interface for default native ad format ad loader clients.
    /// </summary>
    internal interface IAdLoaderClient
    {

        /// <summary>
        /// Occurs when an ad loader fails to load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when an ad loader loads a custom native template ad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads a native ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
