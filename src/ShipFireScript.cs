/*
 * Fires ship rockets at the player on a fixed interval while the player is alive, with a shrinking
 * muzzle flash on each shot. Awake caches the player and the muzzle's starting scale.
 */
using UnityEngine;
using System.Collections;

public class ShipFireScript : MonoBehaviour
{
    public GameObject Muzzle;
    public float fireRate;
    public int damage;
    public AudioSource fireSound;
    private PlayerScript player;
    private Vector3 MuzzleScale;

    void Awake()
    {
        player = Methods.getPlayer().GetComponent<PlayerScript>();
        MuzzleScale = Muzzle.transform.localScale;
    }

    public void startFiring()
    {
        // The coroutine is started by name because StopCoroutine(string) can only stop coroutines
        // that were started by string.
        StartCoroutine("fireRoutine");
    }

    public void stopFiring()
    {
        StopCoroutine("fireRoutine");
    }

    IEnumerator fireRoutine()
    {
        // The loop exits once the player is dead, and fireRate seconds pass between shots.
        while (!player.isPlayerDead())
        {
            animateMuzzle();
            Methods.playSound(fireSound);
            ShipRocketScript shipRocket = PoolHandler.Instance.getShipRocket(Muzzle.transform.position);
            shipRocket.fire(damage, player.transform);
            yield return new WaitForSeconds(fireRate);
        }
    }

    void animateMuzzle()
    {
        Muzzle.SetActive(true);
        // The starting scale is restored before each shrink tween, because the previous tween
        // leaves the muzzle at zero scale.
        Muzzle.transform.localScale = MuzzleScale;
        LeanTween.scale(Muzzle, Vector3.zero, 1f).setOnComplete(onMuzzleComplete);
    }

    void onMuzzleComplete()
    {
        Muzzle.SetActive(false);
    }
}
