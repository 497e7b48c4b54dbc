// Stand-in for the Google Mobile Ads plugin: interstitials that load at once and print what Show would display.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }
        public void Show()
        {
            Debug.Log("Interstitial ad shown: " + adUnitId);
            loaded = false;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }
}
