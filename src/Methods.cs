/*
 * Methods collects static helpers shared across scripts: finding the player by tag, null-tolerant
 * sound play and stop, and pause by setting Time.timeScale to 0. It also holds small math helpers.
 * _sync lets a coroutine wait out a pause, judged by that same time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Methods
{
    public static GameObject getPlayer()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }

    public static void playSound(AudioSource sound)
    {
        if (sound != null)
        {
            sound.Play();
        }
    }

    public static void stopSound(AudioSource sound)
    {
        if (sound != null)
        {
            sound.Stop();
        }
    }

    public static void UpdateText(TextMesh textMesh, string text)
    {
        textMesh.text = text;
    }

    public static void pauseGame()
    {
        // A time scale of 0 halts scaled time, so WaitForSeconds and scaled deltaTime stop until
        // resumeGame sets it back to 1.
        Time.timeScale = 0;
    }

    public static void resumeGame()
    {
        Time.timeScale = 1;
    }

    public static bool isPaused()
    {
        return Time.timeScale == 0;
    }

    public static int getRandomNumber(int min, int max)
    {
        // The integer overload of Random.Range never returns max: (0, 3) gives 0, 1 or 2.
        return Random.Range(min, max);
    }

    // Where value stands from min (0) to max (1).
    public static float getPercentage(float max, float min, float value)
    {
        // With max 100, min 0 and value 25 the result is 0.25. Values outside the range fall
        // outside 0 to 1, and max equal to min divides by zero.
        return (value - min) / (max - min);
    }

    // All non-empty subsets of the characters of s, each in the order of s.
    public static List<string> generateSubset(string s)
    {
        List<string> subsets = new List<string>();
        // Each mask from 1 to 2^n − 1 picks the characters whose bits are set. "ab" gives masks 1,
        // 2 and 3, so "a", "b" and "ab".
        for (int mask = 1; mask < (1 << s.Length); mask++)
        {
            string subset = "";
            for (int i = 0; i < s.Length; i++)
            {
                if ((mask & (1 << i)) != 0)
                {
                    subset += s[i];
                }
            }
            subsets.Add(subset);
        }
        return subsets;
    }

    // Yielded by the movement coroutines after each step: holds them while the game is paused.
    public static Coroutine _sync(MonoBehaviour mb)
    {
        // The coroutine runs on mb. If the game is not paused it ends at once, otherwise it ends
        // on the first frame after the time scale leaves 0.
        return mb.StartCoroutine(waitWhilePaused());
    }

    private static IEnumerator waitWhilePaused()
    {
        while (isPaused())
        {
            yield return null;
        }
    }
}
