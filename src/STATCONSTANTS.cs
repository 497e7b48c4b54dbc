// The guns' and the ship's figures, and the player's XP.
public static class STATCONSTANTS
{
    public const int XP_PER_KILL = 10;

    public static string[] gunNames = { "Air Gun", "Rifle", "Shotgun", "Heavy Gun" };
    public static int[] gunCoinPrice = { 0, 30, 60, 100 };

    public static float[] GunMinDamage = { 10f, 15f, 20f, 30f };
    public static float[] GunMaxDamage = { 30f, 40f, 50f, 70f };
    public static float damageStep = 5f;

    public static int[] GunMinCapacity = { 10, 15, 20, 30 };
    public static int[] GunMaxCapacity = { 30, 40, 50, 60 };
    public static int capacityStep = 5;

    public static float[] GunMinReloadTime = { 1.0f, 0.8f, 0.6f, 0.5f };
    public static float[] GunMaxReloadTime = { 1.5f, 1.3f, 1.1f, 1.0f };

    public static float[] GunRateBasePrice = { 150f, 250f, 350f, 500f };
    public static float[] GunRatePriceStep = { 3f, 4f, 5f, 6f };
    public static float[] GunDamageBasePrice = { 150f, 250f, 350f, 500f };
    public static float[] GunDamagePriceStep = { 300f, 400f, 500f, 700f };
    public static float[] GunCapacityBasePrice = { 100f, 200f, 300f, 400f };
    public static float[] GunCapacityPriceStep = { 200f, 300f, 400f, 500f };

    // An upgrade lowers the stability figure from the base toward the minimum.
    public static int ShipBaseStability = 10;
    public static int ShipMinStability = 2;
    public static float ShipStabilityBasePrice = 200f;
    public static float ShipStabilityPriceStep = 5f;

    public static void calculateAndSaveXp(int kills, int bonus)
    {
        PreferenceManager.setXp(PreferenceManager.getXp() + kills * XP_PER_KILL + bonus);
    }

    public static void updateXpLevel()
    {
        PreferenceManager.setXpLevel(PreferenceManager.getXp() / 100 + 1);
    }
}
