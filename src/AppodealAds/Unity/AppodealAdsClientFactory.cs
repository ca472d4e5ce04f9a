/*
 * Supplies the ads client for Android, returning a new AndroidAppodealClient on every call.
 */
using UnityEngine;

using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;
using AppodealAds.Unity.Api;

namespace AppodealAds.Unity
{
    class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
						return new AndroidAppodealClient();
        }
    }
}
