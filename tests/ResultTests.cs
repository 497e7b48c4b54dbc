using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    [Fact] // A win shows the level and the medal, saves XP, counts an untouched level and submits the score.
    public void WinShowsAndSavesTheResult()
    {
        Load("Menus");
        StartLevel(1);
        Hunt();
        Assert.Equal("1", Text("ResultLevel"));
        Assert.True(Shown("GoldMedal") && !Shown("SilverMedal") && !Shown("BronzeMedal"));
        Assert.Equal(50, PreferenceManager.getXp());
        Assert.Equal(1, PreferenceManager.getXpLevel());
        Assert.Equal(1, PreferenceManager.getUntouchable());
        Assert.Contains("Upsight content requested: level_complete", Output.ToString());
        Social.ShowLeaderboardUI();
        Assert.Contains("YOUR_LEADERBOARD_ID: 2", Output.ToString());
        Assert.False(Shown("RateUs") || Shown("TopBar") || Shown("HudItems"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory] // Score 50 a kill; stage cash only on a win; coins from health, zero on a failure; both credited; the panel slides in even while paused.
    [InlineData(true, "350", 160, 4)]
    [InlineData(false, "100", 0, 0)]
    public void RewardsOnWinAndFailure(bool win, string score, int stageCash, int coins)
    {
        StartLevel(3);
        Hunt(() => Shown("Result") || !win && LMC.g_enemyUnitsRemaining == 5);
        if (!win) Player.setDamage(100, false);
        int cash = Constants.killBonus + stageCash;
        Assert.Equal(new[] { score, cash.ToString(), coins.ToString() }, new[] { Text("Score"), Text("CashWon"), Text("CoinsWon") });
        Assert.Equal(300 + cash, PreferenceManager.getPlayerCash());
        Assert.Equal(20 + coins, PreferenceManager.getPlayerCoins());
        Assert.Equal(win ? 1 : 0, Time.timeScale);
        Engine.Wait(1);
        Assert.Equal(-470, Find("StatsPanel").transform.localPosition.y);
    }

    [Theory] // Gold within half the par (TIME_PER_KILL a shark), silver within 0.8 of it, else bronze.
    [InlineData(25, "GoldMedal")]
    [InlineData(42, "SilverMedal")]
    [InlineData(46, "BronzeMedal")]
    public void MedalFollowsTheLevelTime(float waitBeforeShooting, string medal)
    {
        StartLevel(1);
        Player.setHealth(1e6f);
        Hunt(() => Time.time >= waitBeforeShooting, s => false);
        Hunt();
        foreach (string m in new[] { "GoldMedal", "SilverMedal", "BronzeMedal" }) Assert.Equal(m == medal, Shown(m));
    }

    [Fact] // The rate-us panel shows on every 3rd result screen.
    public void RateUsShowsOnEveryThirdResult()
    {
        StartLevel(1);
        for (int i = 1; i <= 3; i++)
        {
            Player.setDamage(100, false);
            Assert.Equal(i == 3, Shown("RateUs"));
            Tap("Retry");
            Engine.Step();
        }
        Assert.Equal(20, PlayerPrefs.GetInt("CurrentEnergy"));
    }

    [Fact] // Next goes on in the scene; Level select opens the map; Retry spends energy and reloads; Home goes to Menus.
    public void ResultButtonsLeadOn()
    {
        StartLevel(1);
        Hunt();
        Tap("Next");
        Assert.True(!Shown("Result") && Shown("HudItems"));
        Assert.Equal(new[] { "Level:2", "6" }, new[] { Text("HudLevel"), Text("SharksLeft") });
        Hunt();
        Tap("LevelSelect");
        Assert.True(Shown("LevelMap") && !Shown("ResultPanel"));
        Tap("Level3");
        Tap("StorePlay");
        Engine.Wait(1);
        Assert.Equal("Level:3", Text("HudLevel"));
        Assert.Equal(40, PlayerPrefs.GetInt("CurrentEnergy"));
        Player.setDamage(100, false);
        Tap("Retry");
        Engine.Step();
        Assert.Equal(30, PlayerPrefs.GetInt("CurrentEnergy"));
        Assert.True(Shown("HudItems") && !Shown("Result"));
        Player.setDamage(100, false);
        Tap("Home");
        Assert.Equal("Menus", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // After a failure, Level select resumes the game, so the store's Play leads into the level.
    public void LevelSelectAfterAFailureLeadsIntoTheLevel()
    {
        StartLevel(1);
        Player.setDamage(100, false);
        Tap("LevelSelect");
        Tap("Level1");
        Tap("StorePlay");
        Engine.Wait(2);
        Assert.True(Shown("HudItems") && !Shown("StorePlay"));
    }
}
