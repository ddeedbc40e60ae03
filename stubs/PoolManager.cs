// Stand-in for the PoolManager add-on: named pools of reusable copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
    public string poolName;
    public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
    private readonly List<Transform> spawned = new List<Transform>();
    private readonly List<Transform> despawned = new List<Transform>();
    private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    void Awake()
    {
        PoolManager.Pools[poolName] = this;
    }

    /// <summary>Reuses a despawned copy of the prefab or makes a new one, and activates it.</summary>
    public Transform Spawn(Transform prefab)
    {
        Transform instance = despawned.Find(t => prefabOf[t] == prefab);
        if (instance == null)
        {
            instance = Instantiate(prefab);
            instance.SetParent(transform);
            prefabOf[instance] = prefab;
        }
        despawned.Remove(instance);
        spawned.Add(instance);
        instance.gameObject.SetActive(true);
        return instance;
    }

    public void Despawn(Transform instance)
    {
        if (spawned.Remove(instance))
        {
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }
    }

    public bool IsSpawned(Transform instance)
    {
        return spawned.Contains(instance);
    }
}
