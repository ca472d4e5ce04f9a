// Stand-in for the Appodeal ads SDK: shows nothing, logs each ad and reports it shown to its end through the stored listeners.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IAppodealAdsClient { }

	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}

namespace AppodealAds.Unity.Android
{
	public class AndroidAppodealClient : IAppodealAdsClient { }
}

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int INTERSTITIAL = 1, BANNER = 4, BANNER_BOTTOM = 8, NON_SKIPPABLE_VIDEO = 256;

		static IInterstitialAdListener interstitial;
		// IBannerAdListener and INonSkippableVideoAdListener are the game's own (src), so their members are bound by name.
		static dynamic banner, nonSkippable;

		public static void disableLocationPermissionCheck() { }
		public static void initialize(string appKey, int adTypes) { Debug.Log("Appodeal: initialize " + adTypes); }
		public static void onResume() { }
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { }
		public static void setBannerCallbacks(object listener) { banner = listener; }
		public static void setNonSkippableVideoCallbacks(object listener) { nonSkippable = listener; }
		public static bool isLoaded(int adTypes) { return true; }

		public static void show(int adTypes)
		{
			if ((adTypes & INTERSTITIAL) != 0)
			{
				Debug.Log("Appodeal: interstitial shown");
				interstitial?.onInterstitialShown();
				interstitial?.onInterstitialClosed();
			}
			if ((adTypes & NON_SKIPPABLE_VIDEO) != 0)
			{
				Debug.Log("Appodeal: video shown to its end");
				if (nonSkippable != null)
				{
					nonSkippable.onNonSkippableVideoShown();
					nonSkippable.onNonSkippableVideoFinished();
					nonSkippable.onNonSkippableVideoClosed(true);
				}
			}
		}

		public static void showBannerView(int yAxis, int xGravity, string placement)
		{
			Debug.Log("Appodeal: banner shown (" + placement + ")");
			if (banner != null) banner.onBannerShown();
		}

		public static void hideBannerView() { Debug.Log("Appodeal: banner hidden"); }
	}
}
