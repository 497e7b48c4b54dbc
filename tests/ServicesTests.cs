/*
 * Drives the menus and a level through taps and waits, then reads the captured log text to check
 * what the ad and play-services code reported. The ad test runs the Menus, Store, level and
 * pause-quit path twice, so the first run shows ads being requested and shown and the second shows
 * none once AdsRemoved is set. The other two tests check two things: quitting a level with no
 * interstitial requested yet still requests one, and an upgrade bought inside a level logs no
 * achievement unlock while one bought from Menus does.
 */
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact] // Placements and interstitials are requested and shown, and none once ads are removed.
    public void AdsAreRequestedAndShownUnlessRemoved()
    {
        Load("Menus");
        Tap("Play");
        Tap("Level1");
        Tap("StorePlay");
        Engine.Wait(1);
        Tap("Back");
        Tap("PauseYes");
        string shown = Output.ToString();
        Assert.Contains("Upsight content requested: main_menu", shown);
        Assert.Contains("RequestAdMobInterstitial", shown);
        Assert.Contains("Interstitial ad shown: " + AdManager.AdMob_AllInterstitial, shown);
        PlayerPrefs.SetInt("AdsRemoved", 1);
        // Clearing the builder behind Output drops the first run's lines, so the DoesNotContain
        // checks below see only what the second run logged.
        Output.GetStringBuilder().Clear();
        Load("Menus");
        Tap("Play");
        StartLevel(1);
        Tap("Back");
        Tap("PauseYes");
        Assert.DoesNotContain("Upsight", Output.ToString());
        Assert.DoesNotContain("Interstitial", Output.ToString());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // ShowAdmobInterstitial with none requested yet (Store > Play > pause Yes) requests one, and does not throw.
    public void InterstitialWithoutARequestRequestsOne()
    {
        StartLevel(1);
        Tap("Back");
        Tap("PauseYes");
        Assert.Empty(Engine.Exceptions);
        Assert.Contains("RequestAdMobInterstitial", Output.ToString());
        Assert.True(AdManager.interstitial.IsLoaded());
        Assert.Equal("Menus", Application.loadedLevelName);
    }

    [Fact] // Achievements are reported only when signed in; the screens show what was reported.
    public void PlayServicesReportOnlyWhenSignedIn()
    {
        StartLevel(1);
        Tap("HudStore");
        Tap("GunUpgrade");
        Tap("UpgradeDamage");
        // The new player's 300 cash less the 150 damage price leaves 150, yet no unlock is logged
        // for this first upgrade.
        Assert.Equal(150, PreferenceManager.getPlayerCash());
        Assert.DoesNotContain("OnUnlockAC", Output.ToString());
        Load("Menus");
        Assert.Contains("Loaded Achievements: 0", Output.ToString());
        Tap("Store");
        Tap("ShipUpgrade");
        Tap("UpgradeShield");
        Tap("Achievements");
        Assert.Contains("OnUnlockAC True", Output.ToString());
        Assert.Contains("ACHIEVEMENT_ID_FIRST_UPGRADE_PLACEHOLDER: 100%", Output.ToString());
        Tap("Leaderboard");
        Assert.Contains("Leaderboards: none", Output.ToString());
        Assert.Empty(Engine.Exceptions);
    }
}
