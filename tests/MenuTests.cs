using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact] // The menu signs in, asks for its ad placement and hides the sign-in button.
    public void MenuSignsInAndRequestsItsPlacement()
    {
        Load("Menus");
        Assert.Contains("Upsight content requested: main_menu", Output.ToString());
        Assert.Contains("Log In successfull", Output.ToString());
        Assert.True(Social.localUser.authenticated);
        Assert.True(PreferenceManager.HasLogIn);
        Assert.False(Shown("Login"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Play, Store, Leaderboard and Achievements.
    public void MenuButtonsOpenTheirScreens()
    {
        Load("Menus");
        Assert.True(Tap("Play"));
        Assert.True(Shown("LevelMap"));
        Tap("LevelMapBack");
        Assert.False(Shown("LevelMap"));
        Assert.True(Tap("Store"));
        Assert.True(Shown("StorePlay"));
        Tap("Leaderboard");
        Assert.Contains("Leaderboards:", Output.ToString());
        Tap("Achievements");
        Assert.Contains("Achievements:", Output.ToString());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // The stored level is marked, earlier ones hidden, only it tappable; it opens the store.
    public void LevelMapMarksTheStoredLevelAndOpensTheStore()
    {
        PreferenceManager.setLevelNumber(3);
        Load("Menus");
        Tap("Play");
        Assert.Contains("RequestAdMobInterstitial", Output.ToString());
        Assert.False(Shown("Level1") || Shown("Level2"));
        Assert.Equal(Find("Level3").transform.position, Find("CurrentLevelMarker").transform.position);
        Assert.True(Shown("Level4"));
        Assert.False(Tap("Level4"));
        Assert.True(Tap("Level3"));
        Assert.True(Shown("StorePlay"));
        Tap("LevelMapBack");
        Assert.False(Shown("LevelMap"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory] // The level map wraps the stored level onto its 15 buttons; 30 marks the 15th.
    [InlineData(15, 15)]
    [InlineData(17, 2)]
    [InlineData(30, 15)]
    public void LevelMapWrapsAt15(int level, int marked)
    {
        PreferenceManager.setLevelNumber(level);
        Load("Menus");
        Tap("Play");
        Assert.True(Shown("CurrentLevelMarker"));
        for (int b = 1; b <= 15; b++)
        {
            Assert.Equal(b >= marked, Shown("Level" + b));
            Assert.Equal(b == marked, Tap("Level" + b));
        }
    }
}
