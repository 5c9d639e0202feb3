/*
 * Wraps the Google Mobile Ads calls the game uses: an interstitial that is loaded during
 * Initialize and reloaded on request, and a rewarded video that callers load and then show once it
 * is ready. Both ads are kept in public static fields, so scene scripts such as Warrant reach the
 * same objects and attach their own event handlers to them. The namespaces at the top declare
 * enums and client interfaces in the ads API namespaces alongside the engine.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition : int
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }

    public enum Gender : int
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    public enum NativeAdType : int
    {
        CustomTemplate = 0
    }
}

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Contract for a platform client that starts the ads SDK with an app id and controls how loud
    /// ad audio plays.
    /// </summary>
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);
    }

    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Read access to a custom native ad's assets by key, plus the click and impression calls made
    /// on it.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}

/// <summary>
/// The game's ads: an interstitial between scenes and a rewarded video for a warrant clue.
/// </summary>
public static class AdEngine
{
    const string APP_ID = "YOUR_ADMOB_APP_ID";
    const string INTERSTITIAL_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    const string VIDEO_ID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Replaced by a new object on every LoadInterstitialAd, so callers must not hold an older
    /// reference.
    /// </summary>
    public static InterstitialAd interstitialAd;
    public static RewardBasedVideoAd videoAd;

    public static void Initialize()
    {
        MobileAds.Initialize(APP_ID);
        LoadInterstitialAd();
    }

    public static void LoadInterstitialAd()
    {
        interstitialAd = new InterstitialAd(INTERSTITIAL_ID);
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shows the interstitial if one is loaded; reload asks for the next one at once.
    /// </summary>
    public static void ShowInterstitialAd(bool reload)
    {
        // If no interstitial has finished loading, nothing is shown and no error is raised.
        if (interstitialAd != null && interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        // Reloading does not depend on whether an ad was shown, so a reload may replace an ad that
        // was still loading.
        if (reload)
        {
            LoadInterstitialAd();
        }
    }

    public static void LoadVideoAd()
    {
        // Instance is the library's shared rewarded-video object, so each call refers to the same
        // object and any handlers a caller adds stay on it until removed.
        videoAd = RewardBasedVideoAd.Instance;
        videoAd.LoadAd(new AdRequest.Builder().Build(), VIDEO_ID);
    }

    public static void ShowVideoAd()
    {
        // Nothing is shown if LoadVideoAd was never called or loading has not completed.
        if (videoAd != null && videoAd.IsLoaded())
        {
            videoAd.Show();
        }
    }
}
