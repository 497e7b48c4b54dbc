/*
 * Moves one shark toward the player and decides when it bites. startMovement resets per-spawn
 * state, chooses a pattern (straight, wave, circle, kill shot or boss), and starts the matching
 * coroutine. Each frame, a coroutine refreshes currentDistance, runs the hit logic for that
 * pattern, and moves the shark along its forward vector. The boss pattern is a staged attack
 * driven by bossAttackCount, chained through LeanTween callbacks and Invoke until resetShark
 * starts it again. BaseSharkScript calls stopMovement on death, and the kill-shot path calls back
 * into the shark for colliders, sounds, liveness and recycling.
 */
using UnityEngine;
using System.Collections;

public class SharkMovementScript : MonoBehaviour
{

    public enum MovementType
    {
        Straight,
        Wave,
        Circle,
        LeftRight,
        KillShot,
        Boss
    }

    public OpenMouthUpperJaw upperJaw;
    public OpenMouthLowerJaw lowerJaw;
    public GameObject head;
    private GameObject player;
    private PlayerScript playerScript;
    public BaseSharkScript baseShark;
    public MovementType Movement;
    private Transform center;
    private float currentDistance;
    public float movementSpeed;
    public float hitDamage;
    public float hitDistance;
    public float returnDistnace;
    public float circlStopDistance;
    public float circleSpeed;
    public float jumpAtDistance;
    public float killDistance;
    private float fTime = 0f;
    private bool hasHit = false;
    private float startTime;
    private Vector3 basePosition;
    private bool hasJumped = false;
    private float baseSpeed;
    private MovementType baseMovement;

    void Awake()
    {
        // Requires the player to exist by Awake; its transform is cached as the orbit centre.
        player = Methods.getPlayer();
        playerScript = player.GetComponent<PlayerScript>();
        center = player.transform;
        // Snapshots the inspector speed and pattern, because a kill-shot spawn overwrites both and
        // a later regular spawn restores them from here.
        baseSpeed = movementSpeed;
        baseMovement = Movement;
    }

    public void startMovement(bool isKillShot)
    {
        // Pooled sharks reuse this component, so the hit and jump flags are cleared on every
        // spawn.
        hasHit = false;
        hasJumped = false;
        startTime = Time.time;
        basePosition = transform.position;

        // The boss rises to y = 0 and other sharks to y = -1.5 over 1.5 s. startPos is taken now,
        // before the tween finishes, and resetShark later returns the boss to it.
        if (Movement == MovementType.Boss)
        {
            LeanTween.moveY(gameObject, 0, 1.5f);
            startPos = transform.position;
        }
        else
        {
            LeanTween.moveY(gameObject, -1.5f, 1.5f);
        }

        if (!Constants.isBossShark)
        {
            baseShark.anim.playAnimation(SharkAnimScript.AnimState.SWIM, true);
        }

        if (isKillShot) // KILL SHOT
        {
            // A kill shot always charges at speed 25, whatever the inspector speed is.
            movementSpeed = 25f;
            Movement = MovementType.KillShot;
            StartCoroutine("killShotCoroutine");
        }
        else
        {
            movementSpeed = baseSpeed;
            Movement = baseMovement;
            // LeftRight has no case here, so a shark with that pattern gets no movement coroutine
            // and stays where it spawned.
            switch (Movement)
            {
                case MovementType.Straight:
                    StartCoroutine("straightCoroutine");
                    break;
                case MovementType.Wave:
                    StartCoroutine("waveCoroutine");
                    break;
                case MovementType.Circle:
                    StartCoroutine("circleRoutine");
                    break;
                case MovementType.KillShot:
                    StartCoroutine("killShotCoroutine");
                    break;
                case MovementType.Boss:
                    StartCoroutine("BossCoroutine");
                    break;
                default:
                    break;
            }
        }
    }

    private IEnumerator straightCoroutine()
    {
        // The heading is fixed once at the start; the shark then moves in a straight line and only
        // turns inside hitLogic.
        customLookAt();

        while (true)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            hitLogic();

            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
    }

    /// <summary>
    /// mul is the side the wave drifts to and wave is the time left in the current half cycle.
    /// startMovement does not reset them, so a reused shark continues its old phase.
    /// </summary>
    private float mul = 1;
    private float wave = 0.5f;

    private IEnumerator waveCoroutine()
    {
        customLookAt();

        while (true)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            hitLogic();

            // Adds a shrinking sideways push to the x of forward. With forward (0,0,1), mul 1 and
            // wave 0.5, the step is along (0.5,0,1), drifting to +x. Over 0.5 s, wave counts down
            // to 0, then resets and mul flips to -1. The vector is not normalised, so the speed
            // also rises with the push.
            Vector3 fwd = new Vector3(transform.forward.x + (mul * wave), transform.forward.y,
                transform.forward.z);
            transform.position += fwd * movementSpeed * Time.deltaTime;
            wave -= Time.deltaTime;
            if (wave <= 0)
            {
                wave = 0.5f;
                mul *= -1;
            }
            yield return Methods._sync(this);
        }
    }

    private IEnumerator circleRoutine()
    {

        customLookAt();
        calculateDistance();

        // Approaches in a straight line until within circlStopDistance. There is no hit check in
        // this pattern.
        while (currentDistance > circlStopDistance)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
        customLookAt();

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Orbits the player about the down axis at circleSpeed degrees per second.
            transform.RotateAround(player.transform.position, Vector3.down,
                circleSpeed * Time.deltaTime);
            // The facing comes from the shark's angle around the world origin rather than around
            // the player. For example, position (0,0,10) gives 90°, so yaw becomes -90.
            float rotationAngle = Mathf.Atan2(transform.position.z, transform.position.x) * Mathf.Rad2Deg;
            transform.localEulerAngles = new Vector3(0, -rotationAngle);
            yield return Methods._sync(this);
        }
    }

    private IEnumerator killShotCoroutine()
    {
        customLookAt();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();

            killShotLogic();

            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
    }

    private void stopAnimation()
    {
        baseShark.anim.stopAnimation();
    }

    private void killShotLogic()
    {
        // The first time the shark comes within jumpAtDistance, it leaps. It stops the swim sound,
        // clears the tutorial flag that blocks damage, swaps to the head collider, raises itself
        // 5.5 units in 0.1 s, and slows the game to 0.1 time scale. Invoke runs on scaled time, so
        // stopAnimation's 0.13 s delay takes about 1.3 real seconds.
        if (hasJumped == false)
        {
            if (currentDistance <= jumpAtDistance)
            {
                Methods.stopSound(baseShark.swimSound);
                Constants.isTutorialKillShot = false;
                baseShark.enableHeadcollider();
                baseShark.anim.playAnimation(SharkAnimScript.AnimState.ATTACK, true);
                float yBeforeJump = transform.position.y;
                LeanTween.moveY(gameObject, yBeforeJump + 5.5f, 0.1f);
                Time.timeScale = 0.1f;
                Invoke("stopAnimation", 0.13f);
                hasJumped = true;
            }
        }
        else
        {
            // After the leap, a shark the player has killed is recycled at once, which also
            // restores time scale. Otherwise, once it reaches killDistance it deals 5000 damage
            // with the kill-shot flag and restores normal speed.
            if (hasHit == false)
            {
                if (!baseShark.sharkAlive())
                {
                    baseShark.instantRecycle();
                    return;
                }

                if (currentDistance <= killDistance)
                {
                    playerScript.setDamage(5000, true);
                    baseShark.playBiteSound();
                    Time.timeScale = 1;
                    hasHit = true;
                }
            }
        }
    }

    private void hitLogic()
    {

        // The shark bites once within hitDistance, then flips 180° and swims away. Once it is at
        // least returnDistnace away, it flips back and can bite again. A dead shark never bites.
        if (hasHit == false)
        {
            if (currentDistance <= hitDistance)
            {
                if (!baseShark.sharkAlive())
                {
                    return;
                }

                playerScript.setDamage(hitDamage, false);
                seeBack();
                hasHit = true;
            }
        }
        else
        {
            if (currentDistance >= returnDistnace)
            {
                seeBack();
                hasHit = false;
            }
        }
    }

    private Vector3 startPos;

    public BossSharkScript bossScript;
    private bool stopBoss = false;

    int bossAttackCount = 0;

    private bool hasBossJumped = false;
    private float yBeforeJump;

    /// <summary>
    /// Boss attack stages, advanced by bossAttackCount. Stage 0 bites and retreats, stage 1 turns
    /// back and breaches, stage 2 dives under the player, and stage 3 waits until resetShark sets
    /// the count back to 0.
    /// </summary>
    void bossHitCases()
    {
        switch (bossAttackCount)
        {
            case 0:

                if (hasHit == false)
                {
                    if (currentDistance <= hitDistance)
                    {
                        if (!baseShark.sharkAlive())
                        {
                            return;
                        }

                        playerScript.setDamage(hitDamage, false);
                        hasHit = true;

                        // After the bite, the boss sinks to y = -7 over 0.5 s and turns 180° with
                        // a tween instead of snapping like seeBack.
                        LeanTween.moveY(gameObject, -7f, 0.5f);
                        simpleBossSeeBack();

                        bossAttackCount++;
                    }
                }

                break;

            case 1:

                if (hasHit)
                {
                    // The turn back starts at 80% of returnDistnace, and the boss turns only 120°,
                    // not a full half circle. sharkUp breaches 2.5 s later.
                    if (currentDistance >= returnDistnace * 0.8f)
                    {
                        simpleBossSeeBackLookAt();
                        hasHit = false;
                        Invoke("sharkUp", 2.5f);

                        bossAttackCount++;
                    }
                }

                break;

            case 2:

                if (hasHit == false)
                {
                    // Within diveDistance (30), the boss sinks 4 units and stopBoss halts the
                    // forward motion in BossCoroutine. It then slides to z = -1 over 2 s, which
                    // calls underShip, and a separate tween moves it to x = 2.3 after a 3 s delay.
                    if (currentDistance <= diveDistance)
                    {
                        if (!baseShark.sharkAlive())
                        {
                            return;
                        }

                        if (hasDived == false)
                        {
                            hasDived = true;
                            diveInWater();
                            stopBoss = true;
                            if (isUnderShip == false)
                            {
                                isUnderShip = true;
                                Debug.Log("Go under ship");
                                LeanTween.moveZ(gameObject, -1, 2).setOnComplete(underShip);
                                LeanTween.moveX(gameObject, 2.3f, 1).setDelay(3);
                            }
                        }

                        bossAttackCount++;
                    }
                }

                break;

            case 3:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Distance at which stage 2 triggers the dive.
    /// </summary>
    private float diveDistance = 30f;

    private void goLeft()
    {
        Debug.Log("Rotating to 90");
        LeanTween.rotateY(gameObject, -180, 1).setOnComplete(tweenLookAtPlayer);
    }

    private void tweenLookAtPlayer()
    {
        iTween.LookTo(gameObject, player.transform.position, 1);
    }

    /// <summary>
    /// Tilts the boss to 270° on x and y and shakes the player's rotation for 7 s. It ends the
    /// attack after 6 s and deals a quarter of hitDamage every 2 s from now until then, e.g.
    /// hitDamage 40 gives 10 per tick.
    /// </summary>
    private void underShip()
    {
        Debug.Log("Under ship so rotating");

        LeanTween.rotateX(gameObject, 270f, 1);
        LeanTween.rotateY(gameObject, 270f, 1);
        iTween.ShakeRotation(player.gameObject, new Vector3(2f, 2f, 2f), 7f);
        Invoke("finishAttack", 6f);

        InvokeRepeating("setPlayerContinuousDamage", 0f, 2f);
    }

    private void setPlayerContinuousDamage()
    {
        playerScript.setDamage(hitDamage / 4, false);
    }

    private void finishAttack()
    {
        // Stops the repeating damage before sinking to y = -20 over 2 s. OnFinishAttack then waits
        // 2 more seconds before resetShark.
        CancelInvoke("setPlayerContinuousDamage");
        LeanTween.moveY(gameObject, -20, 2).setOnComplete(OnFinishAttack);
    }

    private void OnFinishAttack()
    {
        Invoke("resetShark", 2f);
    }

    /// <summary>
    /// Places the boss back at its spawn x and z, 10 units down, faces it to the player with a
    /// level pose, and tweens it up to its spawn height. It also clears all stage flags so the loop
    /// restarts at stage 0 with forward movement enabled.
    /// </summary>
    private void resetShark()
    {
        isHitLogicPaused = true;
        transform.position = new Vector3(startPos.x, -10, startPos.z);
        customLookAt();
        LeanTween.moveY(gameObject, startPos.y, 1.5f);

        bossAttackCount = 0;

        hasDived = false;
        stopBoss = false;
        isUnderShip = false;
        hasHit = false;
    }

    private bool isUnderShip = false;
    private bool hasDived = false;

    /// <summary>
    /// Sinks 4 units below the height at the moment of the dive, over 2 s.
    /// </summary>
    private void diveInWater()
    {
        yBeforeJump = transform.position.y;
        LeanTween.moveY(gameObject, yBeforeJump - 4, 2);
    }

    private bool isHitLogicPaused = false;
    private float yPos, baseRx;

    /// <summary>
    /// Breach sequence: the boss rises to the absolute height upDistance with an overshooting ease
    /// and pitches -10° over half the time. onRotateUpComplete then pitches it to +10°, and
    /// onRotateDownComplete restores the saved pitch. In parallel, onUpComplete drops it back to
    /// the saved height, and onDownComplete faces it to the player.
    /// </summary>
    void sharkUp()
    {
        yPos = transform.position.y;
        baseRx = transform.eulerAngles.x;
        Debug.Log("Before jump angle : " + baseRx);
        LeanTween.moveY(gameObject, upDistance, upDownTime).setOnComplete(onUpComplete).setEase(LeanTweenType.easeOutBack);
        LeanTween.rotateX(gameObject, -angleChange, upDownTime / 2).setOnComplete(onRotateUpComplete);
    }

    private float upDownTime = 1.2f;
    private float upDistance = 20f;
    private float angleChange = 10f;

    private void onRotateUpComplete()
    {
        LeanTween.rotateX(gameObject, angleChange, upDownTime).setEase(LeanTweenType.easeOutBack).setOnComplete(onRotateDownComplete);
    }

    private void onRotateDownComplete()
    {
        Vector3 rot = transform.eulerAngles;
        transform.eulerAngles = new Vector3(baseRx, rot.y, rot.z);
    }

    private void onUpComplete()
    {
        LeanTween.moveY(gameObject, yPos, upDownTime).setEase(LeanTweenType.easeInOutCirc).setOnComplete(onDownComplete);
    }

    private void onDownComplete()
    {
        customLookAt();
    }

    void simpleBossSeeBack()
    {
        Vector3 rot = transform.eulerAngles;
        LeanTween.rotateY(gameObject, rot.y - 180, 1).setOnComplete(simpleSeeComplete);
    }

    void simpleSeeComplete()
    {
    }

    void simpleBossSeeBackLookAt()
    {
        Vector3 rot = transform.eulerAngles;
        LeanTween.rotateY(gameObject, rot.y + 120, 1).setOnComplete(simpleSeeLookAtComplete);
    }

    void simpleSeeLookAtComplete()
    {
    }


    private IEnumerator BossCoroutine()
    {

        customLookAt();

        while (true)
        {
            // While stopBoss is set, the boss neither advances nor checks stages, but distance is
            // still refreshed and the running tweens keep moving it.
            yield return new WaitForEndOfFrame();

            calculateDistance();

            if (stopBoss == false)
            {
                bossHitCases();

                transform.position += transform.forward * movementSpeed * Time.deltaTime;
            }
            yield return Methods._sync(this);
        }
    }

    void calculateDistance()
    {
        // Straight-line distance to the player, including height, which every hit and jump
        // threshold compares against.
        currentDistance = Vector3.Distance(player.transform.position, transform.position);
    }

    void customLookAt()
    {
        transform.LookAt(player.transform.position);
        // Zeroes pitch and roll so the shark stays level while facing the player.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    private void seeBack()
    {
        Vector3 rot = transform.eulerAngles;
        // Snaps a half turn and levels the shark, so it swims straight away from where it was
        // heading.
        transform.eulerAngles = new Vector3(0, rot.y - 180, 0);
    }

    public void stopMovement()
    {
        // Ends whichever movement coroutine is running; pending Invoke calls are not cancelled by
        // this.
        StopAllCoroutines();
    }
}
