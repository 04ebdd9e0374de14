// Stand-in for the mobile ads plugin's API types that src/GoogleMobileAds/Common/IAdLoaderClient.cs
// names; nothing loads or shows an ad.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {}
	public class AdFailedToLoadEventArgs : EventArgs {}
	public class CustomNativeEventArgs : EventArgs {}
}
