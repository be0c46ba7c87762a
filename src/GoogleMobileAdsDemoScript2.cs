/*
 * Wraps one interstitial ad for GameController, which calls RequestInterstitial in Awake and
 * ShowInterstitial when the round is lost. The request creates the ad, subscribes the interstitial
 * handlers and starts loading; showing happens only if loading has finished by then, and otherwise
 * a message is logged. The handlers only log, except the closed handler, which destroys the ad.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript2 : MonoBehaviour
{

    private InterstitialAd interstitial;
    //Загрузка рекламы
    public void RequestInterstitial()
    {
        // Each call creates a new InterstitialAd and replaces the stored one.
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Create an interstitial.
       interstitial = new InterstitialAd(adUnitId);
       // Register for ad events.
       interstitial.AdLoaded += HandleInterstitialLoaded;
       interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
       interstitial.AdOpened += HandleInterstitialOpened;
       interstitial.AdClosing += HandleInterstitialClosing;
       interstitial.AdClosed += HandleInterstitialClosed;
       interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad
        interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest()
    {
        // Builds the load request with a test device entry and one extra key-value pair.
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddExtra("color_bg", "5CCCCC")
            .Build();
    }
    //Проигрывание рекламы
    public void ShowInterstitial()
    {
        // Loading is asynchronous, so a round that ends quickly may find the ad not ready yet.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }

    #region Banner callback handlers

    /// <summary>
    /// None of the banner handlers is subscribed to any event in this class.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Frees the ad once it is closed; a new RequestInterstitial is needed before showing
        // another.
        interstitial.Destroy();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion
}
