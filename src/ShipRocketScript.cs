/*
 * A ship rocket that climbs at a -60 degree pitch for fireTime seconds. It then turns once toward
 * the target's position at that moment and flies straight. It does not track the target after that
 * turn.
 */
using UnityEngine;
using System.Collections;

public class ShipRocketScript : MonoBehaviour
{
    public float movementSpeed;
    private int damage;
    private Transform targetTransform;
    private float timer = 0;
    private float fireTime = 3;

    public void fire(int pDamage, Transform target)
    {
        damage = pDamage;
        targetTransform = target;
        transform.eulerAngles = new Vector3(-60, 0, 0);
        StartCoroutine(goUpCoroutine());
    }

    public int getDamage()
    {
        return damage;
    }

    IEnumerator goUpCoroutine()
    {
        while (timer <= fireTime)
        {
            yield return new WaitForEndOfFrame();
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            timer += Time.deltaTime;
            yield return Methods._sync(this);
        }

        // timer is reset so that the next fire call on this instance climbs for the full time
        // again.
        timer = 0;
        // The aim is taken once. If the target moves afterwards, the rocket keeps its heading.
        transform.LookAt(targetTransform.position);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
    }
}
