/*
 * Runs the shark wave for one level. Awake builds the four moving-shark pools and caches the spawn
 * points. startSpawning must come next: it creates the level manager and chooses between a fixed
 * tutorial wave and a timed random wave. Both coroutines poll LMC.g_enemyUnitsRemaining, which
 * startSpawning seeds and which nothing in this class lowers. When it reaches zero, the wave ends
 * by raising OnLevelCompleted or, on a boss level, by spawning the boss. isKillShotShark carries
 * the last-shark flag from spawnRoutine into spawnSharks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class EnemySpawnManager : MonoBehaviour
{

    /// <summary>
    /// Raised when a tutorial or non-boss wave finishes; every raise is null-checked because it may
    /// have no subscribers.
    /// </summary>
    public static event Action OnLevelCompleted;

    private const float COMMON_SPAWN_POINT = 50f;
    /// <summary>
    /// The tutorial uses these as three ordinary sharks followed by one kill-shot shark.
    /// </summary>
    private const int TUTORIAL_ENEMIES = 4;

    public GameObject SharkSpawnPointParent;

    public float levelCompleteOrBossShowDelay;

    public GameObject LevelCompleteFailPrefab;

    private float mBulletsTimerFistStart;

    private int mTanksDestroyed;
    private int mCoptersDestroyed;
    private int mSoldiersDestroyed;
    private int mTotalKillBonus;

    private int mEnemyCountTutorial;
    private float mPlayerHealth;
    /// <summary>
    /// Seconds both spawn routines wait before their first shark.
    /// </summary>
    private float mStartSpawnDelay = 3;
    private float mGrenadeNextActiveTime = 0.05f;

    private AsLevelManager asLevelManagerScript;

    private List<GameObject> sharkSpawPointList;
    private List<BaseSharkScript> enemyList;

    private int tutorialEnemyCounter = 0;
  
    /// <summary>
    /// Seconds between spawn attempts; redrawn only on unpaused passes, so a paused pass reuses the
    /// last value.
    /// </summary>
    private float spawnTimer = 1f;
    /// <summary>
    /// Visited in order and wrapped around by spawnTutorialSharks; must hold at least one point.
    /// </summary>
    public GameObject[] tutorialPoints;

    public GraySharkScript graySharkPrefab;

    public GreenSharkScript greenSharkPrefab;

    public OrangeSharkScript orangeSharkPrefab;

    public BlackSharkScript blackSharkPrefab;

    public BossSharkScript bossPrefab;

    private List<string> subsets;
    private int[] spawnDirections;
    private string combinationString;
    private int pointCounter = 0;
    /// <summary>
    /// Set by spawnRoutine when the level manager reports the last shark; spawnSharks reads it and
    /// resets it, so only one shark carries it.
    /// </summary>
    private bool isKillShotShark = false;

    public Transform bossSpawnPoint;

    /// <summary>
    /// Pools and the spawn-point list are set up here, before startSpawning can spawn anything;
    /// gravity is set for the whole scene.
    /// </summary>
    void Awake()
    {
        subsets = Methods.generateSubset("0123");

        Physics.gravity = new Vector3(0, -9.8f, 0);

        enemyList = new List<BaseSharkScript>();

        createPools();

        saveSpawnPoints();

        pointCounter = 0;
    }

    public void startSpawning()
    {
        // A fresh level manager is made on each call; spawnTutorialSharks, spawnBoss and the
        // health lookups all depend on it, so they must follow this call.
        asLevelManagerScript = new AsLevelManager();

        // The boss pool holds one instance and is created only here, because spawnBoss is reached
        // only on boss levels.
        if(asLevelManagerScript.IsBossLevel())
        {
            ObjectPool.CreatePool<BossSharkScript>(bossPrefab, 1);
        }

        // The tutorial flag is set true at the end of tutorialSpawnRoutine, so later calls take
        // the normal branch.
        if (!PreferenceManager.getGameTutorialShowin())
        {
            Constants.totalEnemies = TUTORIAL_ENEMIES;
            LMC.g_enemyUnitsRemaining = TUTORIAL_ENEMIES;
            onTutorialSpawning();
        }
        else
        {
            Constants.totalEnemies = asLevelManagerScript.getTotalEnemies();
            LMC.g_enemyUnitsRemaining = asLevelManagerScript.getTotalEnemies();
            // Started by name, so the string must match the coroutine's method name.
            StartCoroutine("spawnRoutine");
        }
        
        Constants.getHud().updateHUD();
    }

    //CREATING MOVING SHARK POOLS
    private void createPools()
    {
        ObjectPoolExtensions.CreatePool<GraySharkScript>(graySharkPrefab);
        ObjectPoolExtensions.CreatePool<GreenSharkScript>(greenSharkPrefab);
        ObjectPoolExtensions.CreatePool<OrangeSharkScript>(orangeSharkPrefab);
        ObjectPoolExtensions.CreatePool<BlackSharkScript>(blackSharkPrefab);
    }

    /// <summary>
    /// Spawns quantity gray sharks with type-0 health, placing them round-robin on tutorialPoints;
    /// for example, quantity 5 with 3 points uses points 0, 1, 2, 0, 1. The kill-shot flag is also
    /// copied into Constants.
    /// </summary>
    public void spawnTutorialSharks(int quantity, bool isKillShot)
    {

        Constants.isTutorialKillShot = isKillShot;

        int pointIndex = 0;
        for (int i = 0; i < quantity; i++)
        {
            if (pointIndex >= tutorialPoints.Length)
            {
                pointIndex = 0;
            }

            Vector3 spawnPosition = tutorialPoints[pointIndex].transform.position;
            pointIndex++;

            GraySharkScript grayShark = ObjectPoolExtensions.Spawn<GraySharkScript>(graySharkPrefab, spawnPosition);
            grayShark.OnGrayShark(asLevelManagerScript.getEnemyHealth(0), isKillShot);

        }
    }

    public void onTutorialSpawning()
    {
        StartCoroutine("tutorialSpawnRoutine");
    }

    /// <summary>
    /// Waits, spawns three sharks, waits, spawns the kill-shot shark, waits until all are gone,
    /// records the tutorial as seen, then raises completion after levelCompleteOrBossShowDelay.
    /// Each wait polls once per frame.
    /// </summary>
    private IEnumerator tutorialSpawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);

        spawnTutorialSharks(TUTORIAL_ENEMIES - 1, false);

        // The count starts at 4 and includes the kill-shot shark not yet spawned, so reaching 1
        // means all three first sharks are gone.
        while (LMC.g_enemyUnitsRemaining > 1)
        {
            yield return null;
        }

        spawnTutorialSharks(1, true);

        while (LMC.g_enemyUnitsRemaining > 0)
        {
            yield return null;
        }

        PreferenceManager.setGameTutorialShowin(true);

        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);

        tutorialLevelComplete();
    }

    public void tutorialLevelComplete()
    {
        if (OnLevelCompleted != null) OnLevelCompleted();
    }

    /// <summary>
    /// Uses the one-instance pool made in startSpawning, so it works only on boss levels.
    /// </summary>
    public void spawnBoss()
    {
        BossSharkScript bossScript = ObjectPoolExtensions.Spawn<BossSharkScript>(bossPrefab, bossSpawnPoint.position);
        Debug.Log("$$$$$$ Boss Health $$$$$$$$$$$$$$:" + asLevelManagerScript.getBossHealth());
        bossScript.OnBossSpawn(asLevelManagerScript.getBossHealth(), false);
    }
    /// <summary>
    /// Keeps looping while units remain, even when paused. On an unpaused pass an id of -1 spawns
    /// nothing, and any other id spawns a shark, flagged if it is the last one.
    /// </summary>
    private IEnumerator spawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);

        while (LMC.g_enemyUnitsRemaining > 0)
        {
            if(!Methods.isPaused())
            {
                int id = asLevelManagerScript.generateEnemyId();

                if(id != -1)
                {

                    if(asLevelManagerScript.isLastShark())
                    {
                        isKillShotShark = true;
                    }

                    spawnSharks(id);
                }

                // Dividing by 100f keeps the fraction, giving a delay of about 3.00 to 5.50
                // seconds; 425 becomes 4.25.
                spawnTimer = Methods.getRandomNumber(300, 550) / 100f;

            }

            yield return new WaitForSeconds(spawnTimer);
        }

        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);

        if(asLevelManagerScript.IsBossLevel())
        {
            spawnBoss();
        }
        else
        {
            if (OnLevelCompleted != null) OnLevelCompleted();
        }

    }

    public void spawnEnemyWithDirection()
    {
    }

        /// <summary>
        /// Ids 0 to 3 map to gray, green, orange and black. The kill-shot flag forces green, and
        /// any other id spawns nothing.
        /// </summary>
        private void spawnSharks(int pType)
        {
            if(isKillShotShark)
            {
                pType = 1;
            }

            switch (pType)
            {
                case 0:
                    GraySharkScript grayShark = ObjectPoolExtensions.Spawn<GraySharkScript>(graySharkPrefab, getSharkSpawnPosition());
                grayShark.OnGrayShark(asLevelManagerScript.getEnemyHealth(0), isKillShotShark);
                    break;
                case 1:
                    GreenSharkScript greenShark = ObjectPoolExtensions.Spawn<GreenSharkScript>(greenSharkPrefab, getSharkSpawnPosition());
                greenShark.OnGreenSharkSpawn(asLevelManagerScript.getEnemyHealth(1), isKillShotShark);
                    break;
                case 2:
                    OrangeSharkScript orangeShark = ObjectPoolExtensions.Spawn<OrangeSharkScript>(orangeSharkPrefab, getSharkSpawnPosition());
                    orangeShark.OnOrangeSharkSpawn(asLevelManagerScript.getEnemyHealth(2), isKillShotShark);
                    break;
                case 3:
                    BlackSharkScript blackShark = ObjectPoolExtensions.Spawn<BlackSharkScript>(blackSharkPrefab, getSharkSpawnPosition());
                blackShark.OnBlackSharkSpawn(asLevelManagerScript.getEnemyHealth(3), isKillShotShark);
                    break;
                default:
                    break;
            }

        isKillShotShark = false;

    }

    private void spawnEnemy(int pEnemyType, bool isTutorial)
    {
        
    }

    public void tutorialSpawn()
    {
        LMC.g_enemyUnitsRemaining += 5;
        for (int i = 0; i < 5; ++i)
            spawnEnemy(1, true);
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. The
    /// list must not be empty.
    /// </summary>
    private Vector3 getSharkSpawnPosition()
    {
        if (sharkSpawPointList == null)
        {
            Debug.Log("list null");
        }

        return sharkSpawPointList[UnityEngine.Random.Range(0, sharkSpawPointList.Count)].transform.position;
    }

    /// <summary>
    /// Adds the three kill counts to player health times 1.5, with the fraction dropped; for
    /// example, 2, 3 and 5 kills with 40 health gives 10 + 60 = 70. Boss levels add
    /// getEnemyHealth(7).
    /// </summary>
    private int calculateStageCompletionCash()
    {
        int score = mCoptersDestroyed + mTanksDestroyed + mSoldiersDestroyed + (int)(mPlayerHealth * 1.5f);

        if(asLevelManagerScript.IsBossLevel())
        {
            score += (int)asLevelManagerScript.getEnemyHealth(7);
        }

        return score;
    }

    /// <summary>
    /// Only direct children of SharkSpawnPointParent are taken, in hierarchy order.
    /// </summary>
    private void saveSpawnPoints()
    {
        sharkSpawPointList = new List<GameObject>();

        foreach (Transform child in SharkSpawnPointParent.transform)
            sharkSpawPointList.Add(child.gameObject);

    }

    public void refreshList()
    {
        enemyList.Clear();
    }

    public List<BaseSharkScript> getEnemyList()
    {

        return enemyList;
    }

    /// <summary>
    /// Recycles only active entries and leaves them in the list; refreshList clears it.
    /// </summary>
    public void recycleAllEnemies()
    {
        for (int i = 0; i < enemyList.Count; ++i)
            if (enemyList[i].gameObject.activeSelf)
            {
                ObjectPoolExtensions.Recycle<BaseSharkScript>(enemyList[i]);
            }
               

        
    }

    public void killSpawning()
    {
    }

    /// <summary>
    /// Returns null until startSpawning has run.
    /// </summary>
    public AsLevelManager getLevelManager()
    {
        return asLevelManagerScript;
    }

}
