/*
 * Every method reloads the saved energy through loadEnergy before reading it, so the shared Energy
 * object mirrors PlayerPrefs. Changes go through GameEnergyManager or are saved directly.
 */
using UnityEngine;
using System;

public class EnergyHandler : SingeltonBase<EnergyHandler>
{
    // One refill (GameEnergyManager.ENERGY_LEVEL_INCREMENT) per interval.
    private const long REFILL_INTERVAL_TICKS = 60 * TimeSpan.TicksPerSecond;

    public static EnergyHandler GetInstance()
    {
        return Instance;
    }

    void Update()
    {
        Energy energy = loadEnergy();
        if (energy.CurrentEnergy >= Energy.MAX_ENERGY)
        {
            return;
        }

        // Only whole elapsed intervals count: 150 seconds since the stamp gives 150 / 60 = 2
        // intervals.
        long intervals = (DateTime.Now.Ticks - energy.LastTimeStampTicks) / REFILL_INTERVAL_TICKS;
        if (intervals < 1)
        {
            return;
        }

        // The loop stops at full energy, so a stamp of 0, which yields a huge interval count,
        // still adds at most the missing energy.
        for (long i = 0; i < intervals && energy.CurrentEnergy < Energy.MAX_ENERGY; i++)
        {
            GameEnergyManager.GetInstance().EnergyIncrement();
        }
        // Any overshoot past the maximum is clamped and saved.
        if (energy.CurrentEnergy > Energy.MAX_ENERGY)
        {
            energy.CurrentEnergy = Energy.MAX_ENERGY;
            Energy.Save();
        }
        // The time stamp is updated once, after the refills.
        GameEnergyManager.GetInstance().UpdateTimeStamp();
    }

    public void consumeEnergyForLevel()
    {
        // From full, the refill counts from now.
        if (loadEnergy().CurrentEnergy >= Energy.MAX_ENERGY)
        {
            GameEnergyManager.GetInstance().UpdateTimeStamp();
        }
        GameEnergyManager.GetInstance().ConsumeLevelEquivalentEnergy();
    }

    public bool isEnergyAvailable()
    {
        return loadEnergy().CurrentEnergy >= GameEnergyManager.PER_LEVEL_ENERGY_CONSUMPTION;
    }

    public float getEnergyInPercent()
    {
        return loadEnergy().CurrentEnergy / (float)Energy.MAX_ENERGY;
    }

    public void fillFullEnergy()
    {
        loadEnergy().CurrentEnergy = Energy.MAX_ENERGY;
        Energy.Save();
    }

    private Energy loadEnergy()
    {
        Energy.Load();
        return Energy.GetInstance();
    }
}
