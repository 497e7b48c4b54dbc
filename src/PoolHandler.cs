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
        ObjectPool.CreatePool<ShipRocketScript>(shipRocketPrefab, 2);
        ObjectPool.CreatePool<FireEffectParticleScript>(fireEffectPrefab, fireEffectQuantity);
    }

    public RocketScript getRocket(Vector3 position)
    {
        RocketScript rocket = ObjectPool.Spawn(rocketPrefab, position);
        return rocket;
    }

    public ShipRocketScript getShipRocket(Vector3 position)
    {
        ShipRocketScript rocket = ObjectPool.Spawn(shipRocketPrefab, position);
        return rocket;
    }

    public FireEffectParticleScript getFireEffect(Vector3 position)
    {
        FireEffectParticleScript fireEffect = ObjectPool.Spawn(fireEffectPrefab, position);
        return fireEffect;
    }
}
