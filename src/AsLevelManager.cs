using UnityEngine;

// One level's figures: how many sharks of which kinds, their health and the rewards.
public class AsLevelManager
{
    private const int MAX_ENEMIES = 25;
    // Gray, green (the kill-shot shark), orange, black.
    private static readonly float[] baseHealth = { 20f, 10f, 30f, 40f };

    private int level;
    private int generatedEnemies;

    public AsLevelManager() : this(PreferenceManager.getLevelNumber())
    {
    }

    public AsLevelManager(int level)
    {
        this.level = level;
    }

    // The boss is not counted.
    public int getTotalEnemies()
    {
        return Mathf.Min(4 + level, MAX_ENEMIES);
    }

    public bool IsBossLevel()
    {
        return level % 5 == 0;
    }

    public int generateEnemyId()
    {
        if (generatedEnemies >= getTotalEnemies())
        {
            return -1;
        }

        generatedEnemies++;
        // Levels 1-2 gray only, then one more kind every two levels.
        int kinds = Mathf.Min(1 + (level - 1) / 2, 4);
        return Random.Range(0, kinds);
    }

    public bool isLastShark()
    {
        return generatedEnemies == getTotalEnemies();
    }

    public float getEnemyHealth(int type)
    {
        return baseHealth[type] + (level - 1) * (type == 1 ? 1f : 2f);
    }

    public float getBossHealth()
    {
        return 100f + 20f * level;
    }

    public int calculateStageCompletionCash()
    {
        return 100 + 20 * level;
    }

    public int calculateStagebonus(float playerHealth)
    {
        return Mathf.Max(0, 1 + level / 3 + (int)(playerHealth / 50));
    }
}
