/*
 * Wraps Appodeal for banner, interstitial and non-skippable video ads, and acts as the listener
 * for every ad type. Init must run once before banners show, and the static Initalized flag turns
 * repeat calls into no-ops across instances. Callers pass completion handlers that are kept in
 * static fields and invoked later from the SDK callbacks, so only one pending handler of each kind
 * exists at a time. In the Windows editor, ad requests skip the SDK and report success at once.
 * Update counts the race and menu ad timers down every frame.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdController : MonoBehaviour, IInterstitialAdListener, INonSkippableVideoAdListener, IRewardedVideoAdListener, IBannerAdListener
{
    public static bool Initalized = false;

    public static int LastAdRaceCount;
    /// <summary>
    /// Update lowers both timers by frame time with no lower bound, so they go negative once they
    /// run out; InitAdMenuTimer resets the menu timer to 30.
    /// </summary>
    public static float LastAdRaceTimer;
    
    public static int LastAdMenuCount;
    public static float LastAdMenuTimer;

    /// <summary>
    /// Set while a rewarded show is pending and blocks overlapping ShowRewardedVideo calls. It is
    /// cleared by whichever of onRewardedVideoClosed or onRewardedVideoFinished arrives first, so
    /// the handler runs once per show.
    /// </summary>
    static bool RewardedVideoIsShowing = false;
    static Action<bool> RewardedVideoFinishHandler;

    /// <summary>
    /// Held from ShowStaticAd until onInterstitialShown, then invoked and cleared.
    /// </summary>
    static Action AfterStaticAdHandler;

    public AdController()
    {
    }

    public void Init()
    {
        Debug.Log("!AAA AdController.Init() " + Initalized);

        // This static guard makes a second controller or a repeated call return here, so the SDK
        // is initialised and callbacks are registered only once.
        if (Initalized)
            return;

        Initalized = true;

        string appKey = "YOUR_APPODEAL_APP_KEY";

        Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, Appodeal.BANNER | Appodeal.INTERSTITIAL | Appodeal.NON_SKIPPABLE_VIDEO);

        // Callbacks reach this instance only, but handlers stored through other instances still
        // fire because the fields are static.
        Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setNonSkippableVideoCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
    }

    public void VisibleGarageBanner(bool _visible)
    {
        // Before Init the SDK is not set up, so banner calls are ignored.
        if (!Initalized)
            return;

        // The banner is not shown while the tutorial runs, but a hide request still goes through.
        if (_visible && TutorC.IsActive())
            return;

        Debug.Log("!! AD VisibleGarageBanner");

        if (_visible)
            Appodeal.showBannerView(Appodeal.BANNER_BOTTOM, -3, "banner_view");
        else
            Appodeal.hideBannerView();

    }

    public void VisibleRaceBanner(bool _visible)
    {
    }

    public void InitAdMenuTimer()
    {
        LastAdMenuTimer = 30;
        LastAdMenuCount = 0;
    }

    public void ShowMenuAd()
    {
    }

    public void ShowRaceAd()
    {
    }

    public void ShowStaticAd(Action _handler)
    {
        // In the Windows editor the ad is skipped and _handler runs immediately.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            _handler();
            return;
        }

        // If no interstitial is loaded, nothing is shown and _handler is not invoked.
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            AfterStaticAdHandler = _handler;
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public void ShowNonSkipVideoOrInterstitialAd()
    {
        // Prefers the non-skippable video and falls back to an interstitial; with neither loaded
        // the call does nothing.
        if (Appodeal.isLoaded(Appodeal.NON_SKIPPABLE_VIDEO))
            Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO);
        else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            Appodeal.show(Appodeal.INTERSTITIAL);
    }

    #region IInterstitialAdListener implementation
    public void onInterstitialLoaded(bool isPreCache)
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        Debug.Log("failed_load_appodeal_static");
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        Debug.Log("show_appodeal_static");
        // Runs the ShowStaticAd continuation when the ad appears rather than when it closes, and
        // clears it so later interstitials do not repeat it.
        if (AfterStaticAdHandler != null)
        {
            AfterStaticAdHandler();
            AfterStaticAdHandler = null;
        }
    }

    public void onInterstitialClosed()
    {
        print("Interstitial closed");
    }

    public void onInterstitialClicked()
    {
    }
    #endregion

    #region INonSkippableVideoAdListener implementation
    public void onNonSkippableVideoLoaded()
    {
        print("Video loaded");
    }

    public void onNonSkippableVideoFailedToLoad()
    {
        print("Video failed");
    }

    public void onNonSkippableVideoShown()
    {
    }

    public void onNonSkippableVideoFinished()
    {
        print("Video closed");
    }

    public void onNonSkippableVideoClosed(bool finished)
    {
        print("Video finished");
        // Rewarded requests are shown as non-skippable videos, so their handler is answered here.
        onRewardedVideoClosed(finished);
    }
    #endregion

    #region IBannerAdListener implementation
    public void onBannerLoaded(bool isPrecache)
    {
        Debug.Log("Banner loaded, isPrecache:" + isPrecache);
    }

    public void onBannerFailedToLoad()
    {
        Debug.Log("Banner failed");
    }

    public void onBannerShown()
    {
        Debug.Log("Banner opened");
    }

    public void onBannerClicked()
    {
        Debug.Log("banner clicked");
    }
    #endregion

    #region Rewarded Video
    public bool CheckRewardedVideo()
    {
        // The editor always reports a video as available, to match ShowRewardedVideo's immediate
        // success there.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return true;

        return Appodeal.isLoaded(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void ShowRewardedVideo(Action<bool> _handler)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            _handler(true);
            return;
        }

        // A second request made while one is showing is dropped, and its handler is never called.
        if (RewardedVideoIsShowing)
            return;

        RewardedVideoIsShowing = true;

        RewardedVideoFinishHandler = _handler;

        Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void onRewardedVideoLoaded()
    {
        print("Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        Debug.Log("onRewardedVideoFailedToLoad");
    }

    public void onRewardedVideoShown()
    {
        Debug.Log("onRewardedVideoShown");
    }

    public void onRewardedVideoClosed(bool _finished)
    {
        print("Video closed");

        // _finished tells the handler whether the video was watched through. The flag check stops
        // a close that follows onRewardedVideoFinished from calling the handler a second time.
        if(RewardedVideoIsShowing && RewardedVideoFinishHandler != null)
        {
            RewardedVideoIsShowing = false;
            RewardedVideoFinishHandler(_finished);
        }
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        Debug.Log("onRewardedVideoFinished");

        if (RewardedVideoIsShowing && RewardedVideoFinishHandler != null)
        {
            RewardedVideoIsShowing = false;
            // The reward callback always reports success, and the close callback that follows
            // finds the flag cleared and does nothing.
            RewardedVideoFinishHandler(true);
        }
    }
    #endregion

    void Update()
    {
        LastAdRaceTimer -= Time.deltaTime;
        LastAdMenuTimer -= Time.deltaTime;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Appodeal.onResume is called each time the app regains focus.
        if (hasFocus)
            Appodeal.onResume();
    }

    public void UpdateAd()
    {
    }
}
