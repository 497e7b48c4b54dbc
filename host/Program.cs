// The start: does the Unity player's part. Opens the Menus scene and reads a player's commands from
// standard input, one a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Program drives the game headlessly: Main builds and opens the menu scene, then hands each
/// command line to Run. Run either moves the engine along in time or prints the scene through Show.
/// </summary>
public static class Program
{
    /// <summary>
    /// Scene builders are registered before any scene is loaded. The single Step after loading lets
    /// the Menus objects run their start-up before the first command. The loop ends when ReadLine
    /// returns null at end of input. Lines that are blank or start with # are skipped, and every
    /// other line is echoed after "&gt; ".
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("Menus");
        Engine.Step();
        Console.WriteLine("Commands: tap NAME | wait SECONDS | look DX DY | fire SECONDS | show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets runs of spaces act as one separator: "  tap   Play " gives
            // the words "tap" and "Play".
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // A missing argument raises IndexOutOfRangeException, and a bad number or unknown verb
            // raises FormatException. Both reprint the usage line and the loop goes on. Any other
            // exception escapes Main.
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Commands: tap NAME | wait SECONDS | look DX DY | fire SECONDS | show");
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            // Two Steps follow every tap, whether or not a button took it.
            case "tap":
                if (!Tap(words[1])) Console.WriteLine("There is no button " + words[1] + " to tap.");
                Engine.Step();
                Engine.Step();
                break;
            case "wait":
                Engine.Wait(Number(words[1]));
                break;
            case "look":
                Engine.MoveMouse(Number(words[1]), Number(words[2]));
                Engine.Step();
                break;
            case "fire":
                // The mouse button stays held for the whole Wait, in game seconds, and is released
                // afterwards.
                Engine.MouseDown = true;
                Engine.Wait(Number(words[1]));
                Engine.MouseDown = false;
                break;
            case "show":
                Show();
                break;
            default:
                // An unknown verb is reported the same way as a malformed number, through the
                // usage line in Main.
                throw new FormatException();
        }
    }

    /// <summary>
    /// InvariantCulture makes the dot the decimal separator on any machine: "0.5" parses, while
    /// "0,5" throws FormatException.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    // A touch on the first shown button of that name; hidden buttons and those whose collider is off
    // don't take it.
    public static bool Tap(string name)
    {
        // Every live object is checked, not only shown ones. A name can match several objects, so
        // the search continues when SimulateClick returns false.
        foreach (GameObject go in Engine.Live())
        {
            tk2dUIItem item = go.name == name ? go.GetComponent<tk2dUIItem>() : null;
            if (item == null) continue;
            try
            {
                if (item.SimulateClick()) return true;
            }
            catch (Exception e)
            {
                // A handler that throws is logged, and the tap still counts as taken, so no "no
                // button" message is printed.
                Engine.LogException(e);
                return true;
            }
        }
        return false;
    }

    // What a player would see now.
    public static void Show()
    {
        List<string> buttons = new List<string>(), texts = new List<string>(), sprites = new List<string>(), sharks = new List<string>();
        Camera cam = Camera.main;
        foreach (GameObject go in Engine.Live())
        {
            // Only objects active in the whole hierarchy are listed, so children of an inactive
            // panel never show up.
            if (!go.activeInHierarchy) continue;
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            TextMesh text = go.GetComponent<TextMesh>();
            // Each object lands in at most one of the first three lists, in this order: button,
            // text, sprite. A UI item whose collider is off is not a button, and the sprite branch
            // excludes UI items too.
            if (item != null && (go.collider == null || go.collider.enabled)) buttons.Add(go.name);
            else if (text != null) texts.Add(go.name + ": " + text.text);
            else if (go.GetComponent<tk2dSprite>() != null && item == null && go.name != "SharkHealthBar")
            {
                Vector3 s = go.transform.localScale;
                // A scale of exactly one prints the bare name. Otherwise x and y are added, so a
                // scale of (0.5, 1, 1) prints "Name (0.5 x 1)".
                sprites.Add(s == Vector3.one ? go.name : string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##} x {2:0.##})", go.name, s.x, s.y));
            }
            // The shark list is independent of the lists above: any active object tagged "enemy"
            // is also listed here, as long as a main camera exists.
            if (go.tag == "enemy" && cam != null)
            {
                // The z of the screen point is depth along the camera's view, so a negative z
                // means the shark is behind the camera.
                Vector3 p = cam.WorldToScreenPoint(go.transform.position);
                // The bar is on from the first hit until the death, as the player sees it.
                HealthScript bar = go.GetComponent<BaseSharkScript>().healthScript;
                // The bar's x scale is the health fraction set by HealthScript.setHealth, and the
                // percent format turns 0.75 into "75%". The distance is measured from the camera,
                // not the player.
                sharks.Add(string.Format(CultureInfo.InvariantCulture, "{0} at screen ({1:0}, {2:0}), {3:0} m away{4}{5}",
                    go.name.Replace("(Clone)", ""), p.x, p.y, Vector3.Distance(cam.transform.position, go.transform.position),
                    bar.enabled ? string.Format(CultureInfo.InvariantCulture, ", health {0:0%}", bar.transform.localScale.x) : "", p.z < 0 ? " (behind you)" : ""));
            }
        }
        // Screen.width / 2 is integer division, so a width of 1025 gives a centre x of 512. A time
        // scale of 0 is what Methods.isPaused also treats as paused.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Scene {0}, time {1:0.0} s{2}. Screen {3} x {4}, centre ({5}, {6}).",
            Application.loadedLevelName, Time.time, Time.timeScale == 0 ? " (paused)" : "", Screen.width, Screen.height, Screen.width / 2, Screen.height / 2));
        Console.WriteLine("Buttons: " + string.Join(", ", buttons));
        Console.WriteLine("Texts: " + string.Join(" | ", texts));
        Console.WriteLine("Shown: " + string.Join(", ", sprites));
        foreach (KeyValuePair<Rect, string> box in Engine.Boxes) Console.WriteLine("Box " + box.Key + ": " + box.Value);
        foreach (string s in sharks) Console.WriteLine("Shark: " + s);
    }
}
