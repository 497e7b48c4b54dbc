/*
 * A straight-flying projectile. fire stores the damage and starts a coroutine that moves the
 * rocket forward every frame.
 */
using UnityEngine;
using System.Collections;

public class RocketScript : MonoBehaviour
{
    public float movementSpeed;
    private int damage;

    public void fire(int pDamage)
    {
        damage = pDamage;
        // Start moving forward after the latest position update (ie. cam rotation)
        StartCoroutine(straightFire());
    }

    public int getDamage()
    {
        return damage;
    }

    IEnumerator straightFire()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // The loop has no exit condition and only moves the rocket; nothing in this class
            // stops it.
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
    }
}
