/*
 * Game-wide static state lives here: which scene is current and which came before, plus flags and
 * counters that scripts throughout the game read and write. reset clears only the per-level
 * counters and the kill-shot, boss, game-over and got-hit flags. The scene fields, menu-switch
 * flags, PrevWeaponId and RATEUS_COUNTER keep their values across it.
 */
using UnityEngine;

public static class Constants
{
    public enum Android_Scene
    {
        MENU,
        LEVELSELECT,
        STORE,
        STORE_GUNUPGRADE,
        STORE_SHIPUPGRADE,
        LOADING,
        GAMEPLAY,
        LEVELFAILCOMPLETE
    }

    public enum Medals
    {
        GOLD,
        SILVER,
        BRONZE
    }

    public const int SHOW_RATEUS_VALUE = 3;
    // Par seconds per enemy for the medals: gold within half the par, silver within 0.8 of it.
    public const float TIME_PER_KILL = 12f;

    public static Android_Scene Current_Scene;
    public static Android_Scene prevScene;

    public static bool LevelSwitchFromMenu;
    public static bool StoreFromMenu;
    public static bool isTutorialKillShot;
    public static bool isBossShark;
    public static bool isGameOver;
    public static bool isGotHit;
    public static bool isWeaponTryOut;
    public static bool isEnergyBarTweening;
    public static bool IsFirstTime;
    public static bool CashSelected;
    public static bool isFromCashBought;

    public static int PrevWeaponId;
    public static int totalEnemies;
    public static int totalSpawn;
    public static int killBonus;
    public static int killcount_shark1;
    public static int RATEUS_COUNTER;

    /// <summary>
    /// The HUD is found by its "Hud" tag, which only the level scene sets. In the menus no object
    /// carries that tag, so the call has nothing to return a component from.
    /// </summary>
    public static HudScript getHud()
    {
        return GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();
    }

    // Clears one level's counters and flags.
    public static void reset()
    {
        totalEnemies = 0;
        totalSpawn = 0;
        killBonus = 0;
        killcount_shark1 = 0;
        isTutorialKillShot = false;
        isBossShark = false;
        isGameOver = false;
        isGotHit = false;
    }
}
