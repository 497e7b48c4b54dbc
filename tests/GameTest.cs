using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, an empty saved state in a home folder of its own, and cleared
// static game state.
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        string home = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("HOME", home);
        Scenes.Register();
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Constants.reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}

public class SmokeTests : GameTest
{
    [Fact]
    public void MenuOpens()
    {
        Engine.LoadScene("Menus");
        Engine.Step();
        Assert.Empty(Engine.Exceptions);
    }
}
