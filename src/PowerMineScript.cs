using UnityEngine;
using System.Collections.Generic;

// Mines laid in a ring around the boat; each one hurts the first shark that comes within reach.
public class PowerMineScript : MonoBehaviour
{
    public int mineCount = 3;
    public float reach = 12f;
    public float distance = 10f;
    private List<Vector3> mines = new List<Vector3>();

    public void deployMines()
    {
        Transform player = Methods.getPlayer().transform;
        for (int i = 0; i < mineCount; i++)
        {
            mines.Add(player.position + Quaternion.Euler(0, 360f * i / mineCount, 0) * Vector3.forward * distance);
        }
    }

    void Update()
    {
        if (mines.Count == 0)
        {
            return;
        }

        float strength = 40 + 10 * PreferenceManager.getMinesLevel();
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        for (int i = mines.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < enemies.Length; j++)
            {
                Vector3 sharkPos = enemies[j].transform.position;
                // Measured on the water's plane; a shark killed by an earlier mine is tagged "dead".
                if (enemies[j].tag == "enemy" && Vector3.Distance(new Vector3(mines[i].x, sharkPos.y, mines[i].z), sharkPos) <= reach)
                {
                    enemies[j].GetComponent<BaseSharkScript>().setDamage(strength);
                    mines.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
