/*
 * Awake publishes Instance and creates three object pools; the getters spawn from them at a given
 * position. Callers must run after this Awake, because Instance is only set there.
 */
using UnityEngine;

public class PoolHandler : MonoBehaviour
{
    public RocketScript rocketPrefab;
    public ShipRocketScript shipRocketPrefab;
    public FireEffectParticleScript fireEffectPrefab;
    public int rocketQuantity;
    public int fireEffectQuantity;

    public static PoolHandler Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        ObjectPool.CreatePool<RocketScript>(rocketPrefab, rocketQuantity);
        // The ship rocket pool is created with a fixed size of 2, unlike the other two, which take
        // their sizes from inspector fields.
        ObjectPool.CreatePool<ShipRocketScript>(shipRocketPrefab, 2);
        ObjectPool.CreatePool<FireEffectParticleScript>(fireEffectPrefab, fireEffectQuantity);
    }

    public RocketScript getRocket(Vector3 position)
    {
        return ObjectPool.Spawn(rocketPrefab, position);
    }

    public ShipRocketScript getShipRocket(Vector3 position)
    {
        return ObjectPool.Spawn(shipRocketPrefab, position);
    }

    public FireEffectParticleScript getFireEffect(Vector3 position)
    {
        return ObjectPool.Spawn(fireEffectPrefab, position);
    }
}
