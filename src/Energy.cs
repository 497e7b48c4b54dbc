/*
 * One Energy object is shared, created on the first GetInstance. Load overwrites its fields from
 * PlayerPrefs, falling back to full energy (50) and a time stamp of 0. Save writes them back,
 * storing the tick count as a string because PlayerPrefs has no long type.
 */
using UnityEngine;

// The saved energy and the time of its last refill.
public class Energy
{
    public const int MAX_ENERGY = 50;

    private static Energy instance;

    public int CurrentEnergy;
    public long LastTimeStampTicks;

    public static Energy GetInstance()
    {
        if (instance == null)
        {
            instance = new Energy();
        }
        return instance;
    }

    public static void Load()
    {
        GetInstance().CurrentEnergy = PlayerPrefs.GetInt("CurrentEnergy", MAX_ENERGY);
        GetInstance().LastTimeStampTicks = long.Parse(PlayerPrefs.GetString("LastTimeStampTicks", "0"));
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("CurrentEnergy", GetInstance().CurrentEnergy);
        PlayerPrefs.SetString("LastTimeStampTicks", GetInstance().LastTimeStampTicks.ToString());
    }
}
