// Stand-in for the object pool library: pools of inactive clones keyed by prefab; Spawn places and activates
// a clone, Recycle deactivates it and hands it back (or destroys what no pool owns).
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(T prefab, int count) where T : Component
    {
        if (pools.ContainsKey(prefab.gameObject)) return;
        List<GameObject> pool = new List<GameObject>();
        pools[prefab.gameObject] = pool;
        for (int i = 0; i < count; i++)
        {
            GameObject g = Object.Instantiate(prefab.gameObject);
            g.SetActive(false);
            pool.Add(g);
        }
    }

    public static T Spawn<T>(T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject g = null;
        if (pools.TryGetValue(prefab.gameObject, out List<GameObject> pool))
            while (g == null && pool.Count > 0)
            {
                g = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
        if (g == null) g = Object.Instantiate(prefab.gameObject);
        prefabOf[g] = prefab.gameObject;
        g.transform.position = position;
        g.transform.rotation = rotation;
        g.SetActive(true);
        return g.GetComponent<T>();
    }

    public static void Recycle<T>(T obj) where T : Component
    {
        GameObject g = obj.gameObject;
        if (prefabOf.TryGetValue(g, out GameObject prefab) && pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            g.SetActive(false);
            if (!pool.Contains(g)) pool.Add(g);
        }
        else Object.Destroy(g);
    }
}

public static class ObjectPoolExtensions
{
    public static void CreatePool<T>(this T prefab) where T : Component { ObjectPool.CreatePool(prefab, 0); }
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component { return ObjectPool.Spawn(prefab, position); }
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component { return ObjectPool.Spawn(prefab, position, rotation); }
    public static void Recycle<T>(this T obj) where T : Component { ObjectPool.Recycle(obj); }
}
