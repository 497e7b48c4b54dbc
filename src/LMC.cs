/// <summary>
/// Static class with one process-wide int field, g_enemyUnitsRemaining, which starts at zero.
/// </summary>
public static class LMC
{
    public static int g_enemyUnitsRemaining;
}
