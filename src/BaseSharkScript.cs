/*
 * Runs the health, death and recycle cycle shared by every shark kind. A spawner calls onSpawn,
 * which caches the player, HUD and camera look script, resets health and colliders, and tells the
 * SharkMovementScript to start swimming. Damage comes in through setDamage. The first time health
 * reaches zero or below, it raises OnEnemyKilled, runs playDeathAnimation (subclasses extend it
 * with scoring and particles), and recycles the object after recycleDelay. For the kill-shot leap,
 * the movement script calls enableHeadcollider, and after the leap it calls instantRecycle on a
 * dead shark.
 */
using UnityEngine;
using System.Collections;
using System;

public class BaseSharkScript : MonoBehaviour
{
    private const float speed = 5.0f;
    public static event Action OnEnemyKilled;
    public SharkAnimScript anim;
    public ParticleSystem particles;
    /// <summary>
    /// Set to the pHealth given to onSpawn and used as the divisor for the health bar fraction.
    /// </summary>
    private float MAX_HEALTH;
    private GameObject target;
    private float health;
    private Bullet hitBullet;
    private PlayerScript playerScript;
    private Transform targetTransform;
    public float recycleDelay;
    public AudioSource deathSound;
    private HudScript hud;
    private SimpleSmoothMouseLook MouseScript;
    private Vector3 spawnPosition;
    public HealthScript healthScript;
    public AudioSource flyBySound;
    /// <summary>
    /// Ensures the death branch in setDamage runs once, even if more hits land after health drops
    /// to zero.
    /// </summary>
    private bool isAlive;
    public SharkMovementScript movement;
    public BoxCollider bodyCollider;
    public BoxCollider headCollider;
    public GameObject targetSprite;
    public AudioSource biteSound;
    public AudioSource swimSound;
    private float offsetForShake = -1f;
    private bool firstTime = true;

    void Start()
    {
    }

    public void playBiteSound()
    {
        Methods.playSound(biteSound);
    }

    public void onSpawn(float pHealth, bool isKillShot)
    {
        // Objects are reused, and playDeathAnimation retags a dead shark as "dead", so each spawn
        // restores the "enemy" tag.
        gameObject.tag = "enemy";
        Constants.totalSpawn++;
        Methods.playSound(swimSound);

        if (particles != null)
        {
            particles.gameObject.SetActive(false);
        }
        // The player and its script are looked up once per instance and kept across recycles; the
        // HUD and camera script below are looked up on every spawn.
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
            playerScript = target.GetComponent<PlayerScript>();
        }
        // Health and its maximum start equal, so the bar starts full: pHealth 100 gives 100/100 =
        // 1.
        MAX_HEALTH = health = pHealth;
        isAlive = true;
        // Normal swimming takes hits on the body collider; the head collider turns on only when
        // enableHeadcollider swaps them during a kill-shot leap.
        bodyCollider.enabled = true;
        headCollider.enabled = false;

        hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();
        MouseScript = GameObject.FindWithTag("MainCamera").GetComponent<SimpleSmoothMouseLook>();

        // Remembered so resetEnemySettings can put the shark back where it appeared.
        spawnPosition = transform.position;
        movement.startMovement(isKillShot);
    }

    private void playFlyBySound()
    {
        Methods.playSound(flyBySound);
    }
    private void OnTriggerEnter(Collider collider)
    {
    }

    public void resetEnemySettings()
    {
        transform.position = spawnPosition;
    }

    public void setDamage(float damage)
    {
        // All damage is ignored while the tutorial kill-shot flag is set; killShotLogic clears the
        // flag when the shark leaps.
        if (Constants.isTutorialKillShot)
        {
            return;
        }

        // The bar updates before the death check, so a killing hit still reaches setHealth: health
        // 30 with damage 50 gives -20, and with MAX_HEALTH 100 the bar gets -0.2 before the death
        // branch disables it.
        health -= damage;
        setHealthBar();

        // The isAlive test keeps further hits on a dying shark from counting a second kill or
        // starting another recycle.
        if (health <= 0 && isAlive)
        {
            healthScript.enabled = false;
            LMC.g_enemyUnitsRemaining -= 1;
            if (OnEnemyKilled != null)
            {
                OnEnemyKilled();
            }
            else
            {
                // Call has no subscribers
            }
            isAlive = false;
            // Disables the Collider that GetComponent returns on this object, so the corpse stops
            // taking hits.
            GetComponent<Collider>().enabled = false;

            playDeathAnimation();

            // Started by name, as is done for the other coroutines here.
            StartCoroutine("recycleSelf");
        }
    }

    public bool sharkAlive()
    {
        return isAlive;
    }

    private void setHealthBar()
    {
        // Once dead, the bar stays disabled as set by the death branch.
        if (!isAlive)
        {
            return;
        }

        healthScript.enabled = true;
        // Passes the remaining fraction, e.g. 60 of 100 gives 0.6.
        healthScript.setHealth(health / MAX_HEALTH);
    }

    private IEnumerator recycleSelf()
    {
        // The delay lets the death animation and sound play before the object returns to its pool.
        yield return new WaitForSeconds(recycleDelay);
        if (Constants.isBossShark)
        {
            EnemySpawnManager spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
            // The boss flag is cleared before tutorialLevelComplete runs, so the next spawn does
            // not inherit boss behaviour.
            Constants.isBossShark = false;
            spawnManager.tutorialLevelComplete();
            this.Recycle();
        }
        else
        {
            this.Recycle();
        }
    }

    public void instantRecycle()
    {
        // Restores normal speed, because the kill-shot leap sets Time.timeScale to 0.1.
        Time.timeScale = 1;
        this.Recycle();
    }

    public virtual void playDeathAnimation()
    {
        // The exact compare matches the 0.1f that killShotLogic sets, so a shark killed mid-leap
        // brings back normal speed.
        if (Time.timeScale == 0.1f)
            Time.timeScale = 1;
        Methods.stopSound(swimSound);
        Vector3 bp = transform.position;
        Vector3 moveTo = new Vector3(bp.x, bp.y - 10, bp.z + 3);
        movement.stopMovement();
        // Only a shark in its attack pose (mid-leap) is tweened 10 units down and 3 forward over
        // one second.
        if (anim.getCurrentAnim() == SharkAnimScript.AnimState.ATTACK)
        {
            LeanTween.move(gameObject, moveTo, 1f);
        }

        // The boss has no death clip played; only regular sharks switch to DEATH.
        if (!Constants.isBossShark)
        {
            anim.playAnimation(SharkAnimScript.AnimState.DEATH, false);
        }

        // Cancels the pulsing scale tween from enableHeadcollider and resets the scale, so the
        // next leap starts from 1.
        LeanTween.cancel(targetSprite);
        targetSprite.SetActive(false);
        targetSprite.transform.localScale = Vector3.one;
        // Makes the camera's guns hold fire for one fire interval after a kill.
        MouseScript.SlowThenStopGuns();

        gameObject.tag = "dead";
        Methods.playSound(deathSound);
        // Every death adds one to the stored kill-shot count; an achievement unlocks only when the
        // new count equals exactly 1, 5, 10 or 50.
        PreferenceManager.upgradeKillShots(1);
        int killShots = PreferenceManager.getKillShots();
        switch (killShots)
        {
            case 1:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_KILL_SHOT_1");
                break;
            case 5:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_KILL_SHOT_5");
                break;
            case 10:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_KILL_SHOT_10");
                break;
            case 50:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_KILL_SHOT_50");
                break;
        }
    }

    /// <summary>
    /// Empty hook; each subclass override calls base.OnGunFired, which is also empty.
    /// </summary>
    public virtual void OnStartingFire()
    {

    }

    public virtual void OnGunFired()
    {

    }

    /// <summary>
    /// Swaps hit detection from body to head and shows a target marker that ping-pongs between
    /// scale 1 and 1.2 every 0.25 s. The marker tween uses estimated (real) time, so it keeps its
    /// pace while the leap slows time to 0.1.
    /// </summary>
    public void enableHeadcollider()
    {
        headCollider.enabled = true;
        bodyCollider.enabled = false;
        targetSprite.SetActive(true);
        LeanTween.scale(targetSprite, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong().setUseEstimatedTime(true);
    }

    public void lookAtPlayer()
    {
        transform.LookAt(GameObject.FindGameObjectWithTag("Player").gameObject.transform.position);
        // Keeps only the yaw, so the shark turns toward the player without tilting.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    public GameObject getTarget()
    {
        return target;
    }
}
