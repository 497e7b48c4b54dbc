/*
 * Requests and shows full-screen ads through the Google Mobile Ads API and forwards placement
 * requests to the UpsightAdmanager component found in the scene. The menu and level-end screens
 * call these as static entry points. The interstitial and content-request methods check
 * PreferenceManager.AdsRemoved first and do nothing once ads are removed. One static interstitial
 * field is shared by all callers: RequestAdMobInterstitial fills it, and ShowAdmobInterstitial
 * uses it or starts a new load when nothing is ready. The instance Handle methods only log ad
 * lifecycle events, except HandleAdLoaded, which also calls ShowAdmobBanner.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdManager {

    public static bool isRateUsShowing = false;
    public static bool TAPJOY_INIT = false;

    public const string PACKAGE_NAME = "com.example.game";

    public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    public const string FB_LIKE = "https://www.facebook.com";
    public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
    public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";
    public const string HeyzapSDK_PublisherID = "YOUR_HEYZAP_PUBLISHER_ID";

    //GOOGLE PLAY
    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static bool Islaunched = false;
    public static bool showInterstatialWhenLoaded = false;
    
    //Upsight
    public const string PH_GAMELAUNCH = "game_launch";
    /// <summary>
    /// These tags are the strings handed to ShowPHContent; LevelCompleteFailScript sends
    /// PH_LEVELCOMPLETE and MainMenu sends PH_MAINMENU.
    /// </summary>
    public const string PH_GAMERESUME = "game_resume";
    public const string PH_LEVELCOMPLETE = "level_complete";
    public const string PH_STOREOPEN = "store_open";
    public const string PH_MAINMENU = "main_menu";
    public const int P_ANDROID = 0;
    public const int P_AMAZON = 1;
    /// <summary>
    /// PLATFORM is a compile-time constant set to P_ANDROID (0); const values are copied into every
    /// caller at build time, so changing it needs a rebuild of everything that reads it.
    /// </summary>
    public const int PLATFORM = P_ANDROID;

    //MoPub
    //GOOGLE PLAY
    public const string MP_BannerAd = "YOUR_MOPUB_BANNER_ID";
    public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_ID";
    
    public static BannerView bannerView;
    /// <summary>
    /// Only RequestAdMobInterstitial assigns this field, and it destroys the previous object first,
    /// so at most one interstitial from this class is alive at a time.
    /// </summary>
    public static InterstitialAd interstitial;
    public static bool isBannerLoaded;
    public static bool areAdsInitialized;
    public static bool isExitPressed;

    public static void RequestAdmobBanner() {

    }

    public static void ShowAdmobBanner() {
    }

    public static void HideAdmobBanner() {
    }

    /// <summary>
    /// Each call destroys the previous InterstitialAd, builds a new one and replaces the static reference.
    /// </summary>
    public static void RequestAdMobInterstitial() {
        if (!PreferenceManager.AdsRemoved)
        {
            // Destroying the old ad before the reference is overwritten releases its native
            // resources; without it every re-request would leave the previous ad allocated.
            if (interstitial != null)
                interstitial.Destroy();
            interstitial = new InterstitialAd(AdMob_AllInterstitial);
            AdRequest request = new AdRequest.Builder().Build();
            // LoadAd completes asynchronously, so IsLoaded stays false until loading finishes,
            // which is why ShowAdmobInterstitial checks it before Show.
            interstitial.LoadAd(request);

            Debug.Log("RequestAdMobInterstitial");
        }
    }

    /// <summary>
    /// Shows the interstitial if one has loaded. If none was requested yet or it has not finished
    /// loading, nothing is shown and a fresh load starts for the next call.
    /// </summary>
    public static void ShowAdmobInterstitial() {
        if (!PreferenceManager.AdsRemoved)
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();

                Debug.Log("ShowAdmonInterstitial");
            }
            else
            {
                // If a load is still in flight, this destroys that pending ad and begins a new
                // one.
                RequestAdMobInterstitial();
            }
        }
    }

    /// <summary>
    /// When wired to a banner's load event, this logs and then calls ShowAdmobBanner, so a loaded
    /// banner goes straight to display.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
        ShowAdmobBanner();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }

    public static void cacheChartBoost() { }

    public static void showChartBoost() { }

    #region Upsight
    /// <summary>
    /// Gets the upsight ad manager.
    /// </summary>
    /// <value>The upsight ad manager.</value>
    public static UpsightAdmanager upSightAdmanager
    {
        get {
            // Each access searches the scene by tag again rather than caching the result; if no
            // object carries the "UpsightManager" tag the lookup yields null and the GetComponent
            // call throws.
            return GameObject.FindGameObjectWithTag("UpsightManager").GetComponent<UpsightAdmanager>();
        }
    }
    /// <summary>
    /// Shows the PH content.
    /// </summary>
    /// <param name="tag">Tag.</param>
    public static void ShowPHContent(String tag)
    {

            if (!PreferenceManager.AdsRemoved)
            {
                // The tag is forwarded unchanged, so callers pass one of the PH_ constants.
                upSightAdmanager.SendContentRequest(tag);
            }
            else
            {
            }

    }
    #endregion

    #region Mopub
    /// <summary>
    /// Loads the mopub interstitial.
    /// </summary>
    public static void LoadMopubInterstitial()
    {
        if (!PreferenceManager.AdsRemoved)
        {
            try
            {
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Shows the mopub interstitial.
    /// </summary>
    public static void ShowMopubInterstitial()
    {
        if (!PreferenceManager.AdsRemoved)
        {
            try
            {
            }
            catch
            {

            }
        }
    }
    #endregion
}
