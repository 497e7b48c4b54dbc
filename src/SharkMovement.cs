/*
 * Steers a shark around the Player-tagged object and that object's parent, which the code treats
 * as the boat, through chained coroutines. Move first runs the shark along X to the boat's X
 * position. It then loops, tweening alternating right and left LeanTween paths whose per-frame
 * callback pulls the shark toward the boat and dips it under when it gets too close. From Move the
 * shark may branch to Hit, a ram pass that ends by restarting Move, or to Circle, which orbits the
 * player and may end in JumpAndAttack followed by FallOffJumpAttack. SampleForRotation1 and
 * SampleForRotation2 hold the last two positions so each mover can face along its motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SharkMovement : MonoBehaviour {

    /// <summary>
    /// Reused four-point buffer that RightCurve and LeftCurve fill for each LeanTween path.
    /// </summary>
    private Vector3[] CurvePoints;

    public Transform FocalObject;
    public bool SpiralFlag;
    private Ray SharkRay;
    private Vector3 SampleForRotation1;
    private Vector3 SampleForRotation2;

    /// <summary>
    /// Measured in units per second. Durations are distance divided by Speed, so a 40-unit span at
    /// 50 takes 0.8 s.
    /// </summary>
    public float Speed = 50f;
    public float SpiralFactor = 50.0f, MinimumSpiralRadius = 5f;
    private SinusoidalDirectionMovement SinusoidalMovementDirection = SinusoidalDirectionMovement.FORWARD;
    
    /// <summary>
    /// These are chances per check. Each roll draws an integer from 0 to ProbabilityScale-1 and
    /// passes when it is below probability times scale. At scale 100, a probability of 0.1 passes
    /// on rolls below 10, a 10 percent chance. A probability of 0.01 passes only on a roll of 0, a
    /// 1 percent chance.
    /// </summary>
    public float JumpAttackOuttaCircleProbability = 0.01f, CircleMovementOuttaMoveProbability = 0.1f, HitOuttaMoveProbability = 0.01f, 
                RiseFrequency = 0.5f, WaitFactorInJumpAttack = 4f;
    public int ProbabilityScale = 100;
    public float SharkJumpHeight = 5f, SharkStopDistance = 5f;
    /// <summary>
    /// Static, so one value scales distances for every shark.
    /// </summary>
    public static float XZScale = 4f;
    /// <summary>
    /// Stops OnUpdateCallback from starting a second MoveAround while one is already running.
    /// </summary>
    private bool isMovingAround;

    // Use this for initialization
    void Start ()
    {
        // The movement code uses the player's parent as the boat, so the Player object needs a
        // parent.
        FocalObject = GameObject.FindGameObjectWithTag("Player").transform;
        SampleForRotation1 = new Vector3();
        SampleForRotation2 = new Vector3();
        CurvePoints = new Vector3[4];
        SharkRay = new Ray(transform.position, transform.forward);
        StartCoroutine("Move");
	}

    // Update is called once per frame
    void Update ()
    {
	}

    IEnumerator Move()
    {
        // Snaps the shark to a depth of -1.5 before its approach.
        transform.position = new Vector3(transform.position.x, -1.5f, transform.position.z);
        // With XZScale at 4, curve lengths range from 20 to 80, the curvature offset is 18, and
        // the Z offset between the path's ends ranges from 20 to 80.
        float MinCurveLength = 5 * XZScale, MaxCurveLength = 20 * XZScale, CurvaturePoint = 4.5f * XZScale, 
            DistanceRangeMin = 5f * XZScale, DistanceRangeMax = 20f * XZScale;

        #region Zero Rotation And Position

        float distance = FocalObject.parent.position.x - transform.position.x;
        // Example: 100 units at Speed 50 gives a 2 s tween and a matching 2 s wait, so the loop
        // starts when the shark arrives.
        LeanTween.moveX(gameObject, FocalObject.parent.position.x, 1f / Speed * distance);
        yield return new WaitForSeconds(1f / Speed * distance);

        #endregion

        while (true)
        {
            float initialLength = Random.Range(MinCurveLength, MaxCurveLength);
            float finalLength = Random.Range(MinCurveLength, MaxCurveLength);
            // The final length is always made equal to the initial one, so the wait below equals
            // twice the initial length divided by Speed.
            finalLength = initialLength;
            RightCurve(CurvaturePoint, Random.Range(DistanceRangeMin, DistanceRangeMax), initialLength, finalLength);
            // Waiting for the tween's full duration keeps the next curve from starting partway
            // through a path.
            yield return new WaitForSeconds(1f / Speed * (initialLength + finalLength));

            initialLength = Random.Range(MinCurveLength, MaxCurveLength);
            finalLength = Random.Range(MinCurveLength, MaxCurveLength);
            finalLength = initialLength;
            LeftCurve(CurvaturePoint, Random.Range(DistanceRangeMin, DistanceRangeMax), initialLength, finalLength);
            yield return new WaitForSeconds(1f / Speed * (initialLength + finalLength));

            // Keeps Z between -400 and 400. Past either limit the direction sign flips, so the
            // following curves head back.
            if (transform.position.z > 400)
            {
                SinusoidalMovementDirection = SinusoidalDirectionMovement.BACKWARD;
            }
            else if (transform.position.z < -400)
            {
                SinusoidalMovementDirection = SinusoidalDirectionMovement.FORWARD;
            }

            // Hit is tried only when the shark is more than 30·XZScale from the player (120 at
            // scale 4). The tween is cancelled and the loop exits, so the two movers don't fight
            // over the position.
            if (Random.Range(0, ProbabilityScale) < HitOuttaMoveProbability * ProbabilityScale &&
                Vector3.Distance(transform.position, FocalObject.position) > 30 * XZScale)
            {
                LeanTween.cancel(gameObject);
                StartCoroutine("Hit");
                break;
            }
            if (Random.Range(0, ProbabilityScale) < CircleMovementOuttaMoveProbability * ProbabilityScale)
            {
                // Circling starts only at a height of 1.5 or above. Otherwise the roll is used up
                // and the loop continues.
                if (transform.position.y >= 1.5f)
                {
                    LeanTween.cancel(gameObject);
                    SpiralFlag = true;
                    StartCoroutine("Circle");
                    break;
                }
            }
        }
    }

    private void RightCurve(float curvature, float startEndDistance, float initialLength, float finalLength)
    {
        // Multiplying by the direction enum's value mirrors the path in Z, so successive curves
        // trace a wave along the current heading.
        curvature *= (float)SinusoidalMovementDirection;//Move in sinusoidal manner
        startEndDistance *= (float)SinusoidalMovementDirection; 

        CurvePoints[0] = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        // Right and left curves differ only in the sign of their X offsets. Each path returns to
        // the starting X and advances Z by startEndDistance.
        CurvePoints[1] = new Vector3(transform.position.x + initialLength,
                                              transform.position.y,
                                              transform.position.z + curvature);
        CurvePoints[2] = new Vector3(transform.position.x + finalLength,
                                    transform.position.y,
                                    transform.position.z + curvature);
        CurvePoints[3] = new Vector3(transform.position.x,
                                    transform.position.y,
                                    transform.position.z + startEndDistance);

        // The callback runs on every tween frame and adds the pull toward the boat and the facing
        // rotation.
        LeanTween.move(gameObject, CurvePoints, 1 / Speed * (initialLength + finalLength)).setOnUpdate(OnUpdateCallback);
    }

    private void LeftCurve(float curvature, float startEndDistance, float initialLength, float finalLength)
    {
        curvature *= (float)SinusoidalMovementDirection;
        startEndDistance *= (float)SinusoidalMovementDirection;

        CurvePoints[0] = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        CurvePoints[1] = new Vector3(transform.position.x + (-1 * initialLength),
                                              transform.position.y,
                                              transform.position.z + curvature);
        CurvePoints[2] = new Vector3(transform.position.x + (-1 * finalLength),
                                    transform.position.y,
                                    transform.position.z + curvature);
        CurvePoints[3] = new Vector3(transform.position.x,
                                    transform.position.y,
                                    transform.position.z + startEndDistance);

        LeanTween.move(gameObject, CurvePoints, 1 / Speed * (initialLength + finalLength)).setOnUpdate(OnUpdateCallback);
    }

    IEnumerator Circle()
    {
        int random = 0;
        
        // A quaternion component never exceeds 1 in magnitude, so this loop ends only through the
        // jump-attack break.
        while(transform.rotation.y < 1000)
        {
            SampleForRotation1 = SampleForRotation2;
            SampleForRotation2 = transform.position;
            // Faces the shark along its displacement since the previous frame.
            transform.rotation = Quaternion.LookRotation(SampleForRotation2 - SampleForRotation1, Vector3.up);

            // Orbits the player at Speed degrees per second.
            transform.RotateAround(FocalObject.position, Vector3.up, Speed * Time.deltaTime);

            #region To Make Spiral
            if (SpiralFlag)
            {
                // While the shark is farther from the boat than the larger horizontal size of its
                // own collider, it drifts along its right axis, which turns the orbit into a
                // spiral.
                if (Vector3.Distance(FocalObject.parent.position, transform.position) >
                    ((transform.collider.bounds.size.x > transform.collider.bounds.size.z) ? transform.collider.bounds.size.x :
                    transform.collider.bounds.size.z))
                {
                    transform.Translate(transform.right * SpiralFactor * Time.deltaTime);
                }
            }
            #endregion

            // Rolls once per frame, so at 0.01 and scale 100 the jump fires on about 1 frame in
            // 100.
            random = Random.Range(0, ProbabilityScale);
            if (random < JumpAttackOuttaCircleProbability * ProbabilityScale)
            {
                StartCoroutine("JumpAndAttack");
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Dives while within boatLength of the boat. Once clear, it rises until it reaches a depth of
    /// -1.5.
    /// </summary>
    IEnumerator MoveAround(float boatLength)
    {
        isMovingAround = true;
        while (Vector3.Distance(transform.position, FocalObject.parent.position) < boatLength)
        {
            transform.Translate(Vector3.down * Time.deltaTime * Speed);
            yield return null;
        }
        while (Vector3.Distance(transform.position, FocalObject.parent.position) > boatLength
                              && transform.position.y < -1.5f)
        {
            transform.Translate(Vector3.up * Time.deltaTime * Speed);
            yield return null;
        }
        isMovingAround = false;
        yield return null;
    }

    public void OnUpdateCallback(float f)
    {
        SampleForRotation1 = SampleForRotation2;
        SampleForRotation2 = transform.position;
        // The target uses the boat's X and Z at the shark's own height, so the pull is horizontal
        // only.
        Vector3 focalObject = FocalObject.parent.position;
        focalObject.Set(focalObject.x, transform.position.y, focalObject.z);
        // Moves at most Speed·deltaTime toward the boat each frame.
        transform.position = Vector3.MoveTowards(transform.position, focalObject, Speed *
                                                Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(SampleForRotation2 - SampleForRotation1, Vector3.up);
        // Danger radius: the boat's renderer bounds grown by 5·XZScale in size (20 at scale 4),
        // using the larger of the X and Z sizes.
        Bounds b = FocalObject.parent.renderer.bounds;
        b.Expand(5f * XZScale);
        float Extent = (b.size.x > b.size.z) ? b.size.x : b.size.z;
        if (!isMovingAround && Vector3.Distance(transform.position, FocalObject.parent.position) < Extent)
        {
            StartCoroutine(MoveAround(Extent));
        }
    }

    IEnumerator Hit()
    {
        // Faces the player and pauses 3 s. It then lerps horizontally toward the boat, by a
        // fraction of Speed/10·deltaTime each frame, until it is within 5·XZScale.
        transform.LookAt(FocalObject);
        yield return new WaitForSeconds(3);

        Vector3 targetPosition = new Vector3(FocalObject.parent.position.x, transform.position.y, FocalObject.parent.position.z);
        while (Vector3.Distance(transform.position, FocalObject.parent.position) > 5*XZScale)
        {
            transform.position = Vector3.Lerp(transform.position, targetPosition, Speed/10f * Time.deltaTime);
            yield return null;
        }
        // Remembers the approach height and drops to -5·XZScale (-20 at scale 4). It then swims
        // forward until 30·XZScale away, rises back to that height, and hands control to Move
        // again.
        float seaLevel = transform.position.y;
        transform.position = new Vector3(transform.position.x, -5f * XZScale, transform.position.z);
        while (Vector3.Distance(transform.position, FocalObject.parent.position) < 30 * XZScale)
        {
            transform.Translate(transform.forward * Speed * Time.deltaTime);
            yield return null;
        }
        while (transform.position.y < seaLevel)
        {
            transform.Translate(transform.up * Speed * Time.deltaTime);
            yield return null;
        }

        StartCoroutine("Move");
    }

    IEnumerator JumpAndAttack()
    {
        // Heads for a point above the player at SharkJumpHeight, closing 0.9 percent of the gap
        // each frame until within SharkStopDistance·XZScale (20 by default).
        Vector3 returnPoint = FocalObject.position;
        returnPoint.Set(returnPoint.x, SharkJumpHeight, returnPoint.z);
        while (Vector3.Distance(transform.position, returnPoint) > SharkStopDistance * XZScale)
        {
            transform.position = Vector3.Lerp(transform.position, returnPoint, 0.009f);
            
            SampleForRotation1 = SampleForRotation2;
            SampleForRotation2 = transform.position;
            transform.LookAt(FocalObject.position);
            // This velocity-facing rotation overrides the LookAt on the same frame.
            transform.rotation = Quaternion.LookRotation(SampleForRotation2 - SampleForRotation1, transform.up);
            
            yield return null;
        }
        yield return new WaitForSeconds(WaitFactorInJumpAttack);
        StartCoroutine("FallOffJumpAttack");

    }

    IEnumerator FallOffJumpAttack()
    {
        // Sinks by 10·XZScale (40 at scale 4), closing 5 percent of the remaining gap each frame.
        Vector3 returnPoint = transform.position + new Vector3(0, -10 * XZScale, 0);
        while (Vector3.Distance(transform.position, returnPoint) > 0)
        {
            transform.position = Vector3.Lerp(transform.position, returnPoint, 0.05f);
            yield return null;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Touching the object named Boat stops Move and Hit and places the shark 50 units from the
        // world origin along its forward vector. It then reverses direction and restarts Move.
        if (collider.name == "Boat")
        {
            StopCoroutine("Move");
            StopCoroutine("Hit");
            transform.position = transform.forward * 50f;
            // Sets the underlying value to 1 when the direction was BACKWARD, and to -1 otherwise.
            SinusoidalMovementDirection = (SinusoidalDirectionMovement)((SinusoidalMovementDirection == SinusoidalDirectionMovement.BACKWARD) ? 1 : -1);
            StartCoroutine("Move");
        }
    }

}
