/*
 * A homing rocket. fire stores the damage, pitches the rocket to startAngle about x and targets
 * the first object tagged "enemy". Its coroutine then turns the rocket toward that target each
 * frame and moves it forward. When no enemy remains, the rocket is recycled.
 */
using UnityEngine;
using System.Collections;

public class PlayerRocketScript : MonoBehaviour
{
    public float movementSpeed;
    public float rotationSpeed;
    private int damage;
    private GameObject target;
    private float timer = 0;
    private float fireTime = 3;

    public void fire(int pDamage, float startAngle)
    {
        damage = pDamage;
        transform.eulerAngles = new Vector3(startAngle, 0, 0);
        target = getEnemy();
        StartCoroutine(fireCoroutine());
    }

    public GameObject getEnemy()
    {
        return GameObject.FindGameObjectWithTag("enemy");
    }

    public int getDamage()
    {
        return damage;
    }

    IEnumerator fireCoroutine()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // A destroyed or inactive target is replaced by another tagged enemy. If none is
            // found, the rocket returns to its pool and the coroutine ends.
            if (target == null || !target.activeSelf)
            {
                target = getEnemy();
                if (target == null)
                {
                    this.Recycle();
                    yield break;
                }
            }
            // The turn is eased by rotationSpeed * deltaTime, so the rocket curves toward the
            // target rather than snapping to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), rotationSpeed * Time.deltaTime);
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }
    }
}
