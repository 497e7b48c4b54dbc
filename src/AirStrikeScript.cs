/*
 * launchStrike starts a coroutine that waits strikeDelay seconds, then hits every object tagged
 * "enemy" with 30 plus 10 per airstrike level of damage (level 2 gives 50). After the damage it
 * raises the static OnAirstrikeComplete event, if anything subscribed. Each tagged object must
 * carry a BaseSharkScript.
 */
using UnityEngine;
using System;
using System.Collections;

public class AirStrikeScript : MonoBehaviour
{
    public static event Action OnAirstrikeComplete;
    public float strikeDelay = 1f;

    public void launchStrike()
    {
        StartCoroutine(strikeRoutine());
    }

    private IEnumerator strikeRoutine()
    {
        yield return new WaitForSeconds(strikeDelay);

        float damage = 30 + 10 * PreferenceManager.getAirStrikeLevel();
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<BaseSharkScript>().setDamage(damage);
        }

        if (OnAirstrikeComplete != null)
        {
            OnAirstrikeComplete();
        }
    }
}
