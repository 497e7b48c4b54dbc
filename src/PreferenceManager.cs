using UnityEngine;

// The player's saved progress, on PlayerPrefs. Bools are stored as 0/1.
public static class PreferenceManager
{
    private const float RELOAD_STEP = 0.1f;

    public static bool HasLogIn
    {
        get { return getBool("HasLogIn", false); }
        set { setBool("HasLogIn", value); }
    }

    public static bool HasRatedUs
    {
        get { return getBool("HasRatedUs", false); }
    }

    public static int CurrentWeaponTryout
    {
        get { return PlayerPrefs.GetInt("CurrentWeaponTryout", 0); }
        set { PlayerPrefs.SetInt("CurrentWeaponTryout", value); }
    }

    // A purchase: nothing in the game sets it.
    public static bool AdsRemoved
    {
        get { return getBool("AdsRemoved", false); }
    }

    public static int getLevelNumber()
    {
        return PlayerPrefs.GetInt("LevelNumber", 1);
    }

    public static void setLevelNumber(int level)
    {
        PlayerPrefs.SetInt("LevelNumber", level);
    }

    public static int getPlayerCash()
    {
        return PlayerPrefs.GetInt("PlayerCash", 300);
    }

    public static void incrementPlayerCash(int amount)
    {
        addInt("PlayerCash", getPlayerCash(), amount);
    }

    public static void decrementPlayerCash(int amount)
    {
        addInt("PlayerCash", getPlayerCash(), -amount);
    }

    public static int getPlayerCoins()
    {
        return PlayerPrefs.GetInt("PlayerCoins", 20);
    }

    public static void incrementPlayerCoins(int amount)
    {
        addInt("PlayerCoins", getPlayerCoins(), amount);
    }

    public static void decrementPlayerCoins(int amount)
    {
        addInt("PlayerCoins", getPlayerCoins(), -amount);
    }

    public static int getPlayeHealth()
    {
        return PlayerPrefs.GetInt("PlayerHealth", 100);
    }

    public static void UpdatePlayerHealth(int amount)
    {
        addInt("PlayerHealth", getPlayeHealth(), amount);
    }

    public static int getPlayePower()
    {
        return PlayerPrefs.GetInt("PlayerPower", 100);
    }

    public static bool getIsGunUnLocked(int id)
    {
        return getBool("GunUnLocked" + id, id == 1);
    }

    public static void setIsGunUnLocked(int id, bool unlocked)
    {
        setBool("GunUnLocked" + id, unlocked);
    }

    public static int getSelectedGun()
    {
        return PlayerPrefs.GetInt("SelectedGun", 1);
    }

    public static void setSelectedGun(int id)
    {
        PlayerPrefs.SetInt("SelectedGun", id);
    }

    public static float getGunDamage(int id)
    {
        return PlayerPrefs.GetFloat("GunDamage" + id, STATCONSTANTS.GunMinDamage[id - 1]);
    }

    public static void upgradeGunDamage(int id, float step)
    {
        PlayerPrefs.SetFloat("GunDamage" + id, Mathf.Min(getGunDamage(id) + step, STATCONSTANTS.GunMaxDamage[id - 1]));
    }

    public static int getGunCapacity(int id)
    {
        return PlayerPrefs.GetInt("GunCapacity" + id, STATCONSTANTS.GunMinCapacity[id - 1]);
    }

    public static void upgradeGunCapacity(int id, int step)
    {
        PlayerPrefs.SetInt("GunCapacity" + id, Mathf.Min(getGunCapacity(id) + step, STATCONSTANTS.GunMaxCapacity[id - 1]));
    }

    public static float getAirGunReloadTime1()
    {
        return getReloadTime(1);
    }

    public static float getAirGunReloadTime2()
    {
        return getReloadTime(2);
    }

    public static float getAirGunReloadTime3()
    {
        return getReloadTime(3);
    }

    public static float getAirGunReloadTime4()
    {
        return getReloadTime(4);
    }

    public static void upgradeAirGunReloadTime1()
    {
        upgradeReloadTime(1);
    }

    public static void upgradeAirGunReloadTime2()
    {
        upgradeReloadTime(2);
    }

    public static void upgradeAirGunReloadTime3()
    {
        upgradeReloadTime(3);
    }

    public static void upgradeAirGunReloadTime4()
    {
        upgradeReloadTime(4);
    }

    public static int getShipStability()
    {
        return PlayerPrefs.GetInt("ShipStability", STATCONSTANTS.ShipBaseStability);
    }

    public static void upgradeShipStability()
    {
        PlayerPrefs.SetInt("ShipStability", Mathf.Max(getShipStability() - 1, STATCONSTANTS.ShipMinStability));
    }

    public static int getInvisiabilityLevel()
    {
        return PlayerPrefs.GetInt("InvisiabilityLevel", 1);
    }

    public static void upgradeInvisiabilityLevel(int levels)
    {
        addInt("InvisiabilityLevel", getInvisiabilityLevel(), levels);
    }

    public static int getAirStrikeLevel()
    {
        return PlayerPrefs.GetInt("AirStrikeLevel", 1);
    }

    public static int getMinesLevel()
    {
        return PlayerPrefs.GetInt("MinesLevel", 1);
    }

    public static int getKillShots()
    {
        return PlayerPrefs.GetInt("KillShots", 0);
    }

    public static void upgradeKillShots(int count)
    {
        addInt("KillShots", getKillShots(), count);
    }

    public static int GetBossKills()
    {
        return PlayerPrefs.GetInt("BossKills", 0);
    }

    public static void IncBossKills()
    {
        addInt("BossKills", GetBossKills(), 1);
    }

    public static int getUntouchable()
    {
        return PlayerPrefs.GetInt("Untouchable", 0);
    }

    public static void upgradeUntouchable(int count)
    {
        addInt("Untouchable", getUntouchable(), count);
    }

    public static bool getGameTutorialShowin()
    {
        return getBool("GameTutorialShown", false);
    }

    public static void setGameTutorialShowin(bool shown)
    {
        setBool("GameTutorialShown", shown);
    }

    public static bool getStoreTutorialShown()
    {
        return getBool("StoreTutorialShown", false);
    }

    public static int getXp()
    {
        return PlayerPrefs.GetInt("Xp", 0);
    }

    public static void setXp(int xp)
    {
        PlayerPrefs.SetInt("Xp", xp);
    }

    public static int getXpLevel()
    {
        return PlayerPrefs.GetInt("XpLevel", 1);
    }

    public static void setXpLevel(int level)
    {
        PlayerPrefs.SetInt("XpLevel", level);
    }

    private static float getReloadTime(int id)
    {
        return PlayerPrefs.GetFloat("AirGunReloadTime" + id, STATCONSTANTS.GunMaxReloadTime[id - 1]);
    }

    private static void upgradeReloadTime(int id)
    {
        PlayerPrefs.SetFloat("AirGunReloadTime" + id, Mathf.Max(getReloadTime(id) - RELOAD_STEP, STATCONSTANTS.GunMinReloadTime[id - 1]));
    }

    // Callers pass the current value from the key's getter, so each default stands in one place.
    private static void addInt(string key, int current, int amount)
    {
        PlayerPrefs.SetInt(key, current + amount);
    }

    private static bool getBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void setBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
