// Stand-in for the PoolManager package: named pools (SpawnPool) that spawn copies of their
// prefabs, keep despawned copies inactive, and hand them out again.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
    public string poolName;
    /// <summary>The prefabs this pool serves, keyed in <see cref="prefabs"/> by their names.</summary>
    public List<Transform> prefabList = new List<Transform>();
    public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    readonly HashSet<Transform> spawned = new HashSet<Transform>();

    void Awake()
    {
        foreach (var prefab in prefabList) prefabs[prefab.gameObject.name] = prefab;
        PoolManager.Pools[poolName] = this;
    }

    void OnDestroy()
    {
        SpawnPool current;
        if (PoolManager.Pools.TryGetValue(poolName, out current) && current == this) PoolManager.Pools.Remove(poolName);
    }

    /// <summary>
    /// No OnSpawned message goes to the instance here, and Despawn sends no OnDespawned, unlike the
    /// PoolManager package.
    /// </summary>
    public Transform Spawn(Transform prefab)
    {
        var instance = prefabOf.Where(p => p.Value == prefab && p.Key != null && !spawned.Contains(p.Key)).Select(p => p.Key).FirstOrDefault();
        if (instance == null)
        {
            instance = (Transform)Instantiate(prefab);
            instance.gameObject.name = prefab.gameObject.name;
            instance.parent = transform;
            prefabOf[instance] = prefab;
        }
        spawned.Add(instance);
        instance.gameObject.SetActive(true);
        return instance;
    }

    public void Despawn(Transform instance)
    {
        if (!spawned.Remove(instance)) return;
        instance.gameObject.SetActive(false);
    }

    public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }
}
