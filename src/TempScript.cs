/*
 * Start builds an AsLevelManager with 50 and loops from 1 up to one less than getTotalEnemies(),
 * with an empty loop body.
 */
using UnityEngine;

public class TempScript : MonoBehaviour
{
    void Start()
    {
        AsLevelManager level = new AsLevelManager(50);

        for(int i = 1; i < level.getTotalEnemies(); i++)
        {
        }

    }
}
