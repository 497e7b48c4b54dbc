using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, an empty saved state in a home folder of the tests' own, and
// cleared static game state; what the game prints is kept in Output.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    static GameTest()
    {
        string home = Path.Combine(Path.GetTempPath(), "game-tests-home");
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("HOME", home);
        Scenes.Register();
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Constants.reset();
        LMC.g_enemyUnitsRemaining = 0;
        Constants.RATEUS_COUNTER = 0;
        Constants.isEnergyBarTweening = false;
        AdManager.interstitial = null;
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
    }

    // Loads a scene and runs its first frame, as the player does.
    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    // A touch on a button, then two frames, as host/ does.
    protected static bool Tap(string name)
    {
        bool taken = Program.Tap(name);
        Engine.Step();
        Engine.Step();
        return taken;
    }

    protected static GameObject Find(string name)
    {
        foreach (GameObject go in Engine.Live())
        {
            if (go.name == name && go.activeInHierarchy) return go;
        }
        return null;
    }

    protected static bool Shown(string name) { return Find(name) != null; }
    protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
    protected static Vector3 Scale(string name) { return Find(name).transform.localScale; }
    protected static T Get<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    // A player past the tutorial at the given level, the level scene loaded and play started.
    protected static void StartLevel(int level)
    {
        PreferenceManager.setGameTutorialShowin(true);
        PreferenceManager.setLevelNumber(level);
        Load(Scenes.Level);
    }

    protected static PlayerScript Player { get { return Get<PlayerScript>(); } }

    // Steps frames (two minutes at most) until `until` holds, by default until the result screen shows.
    // Each shark that comes up is passed to meet, then shot down through its setDamage unless meet
    // returns false. Returns the sharks met, in order.
    protected static List<BaseSharkScript> Hunt(Func<bool> until = null, Func<BaseSharkScript, bool> meet = null)
    {
        List<BaseSharkScript> met = new List<BaseSharkScript>(), last = new List<BaseSharkScript>(), spared = new List<BaseSharkScript>();
        until = until ?? (() => Shown("Result"));
        for (int i = 0; i < 6000 && !until(); i++)
        {
            List<BaseSharkScript> now = new List<BaseSharkScript>();
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("enemy"))
            {
                BaseSharkScript s = go.GetComponent<BaseSharkScript>();
                now.Add(s);
                if (!last.Contains(s))
                {
                    met.Add(s);
                    if (meet != null && !meet(s)) spared.Add(s); else spared.Remove(s);
                }
                if (!spared.Contains(s)) s.setDamage(10000);
            }
            last = now;
            Engine.Step();
        }
        return met;
    }
}
