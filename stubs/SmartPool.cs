// Stand-in for the SmartPool asset: spawns copies of a prefab, reusing a despawned copy before
// making a new one. Its Pool class serves the EZ_Pooling stand-in too.
using System.Collections.Generic;
using UnityEngine;

public class SmartPool : MonoBehaviour
{
    public static SmartPool Instance;
    Pool pool;

    void Awake()
    {
        Instance = this;
        pool = new Pool(transform);
    }

    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) => pool.Spawn(prefab, position);
    public void Despawn(GameObject copy) => pool.Despawn(copy);
}

/// <summary>Copies kept under one holder, with the despawned ones waiting for reuse.</summary>
class Pool
{
    readonly Transform holder;
    readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();

    public Pool(Transform holder) => this.holder = holder;

    public GameObject Spawn(GameObject prefab, Vector3 position)
    {
        bool reused = free.TryGetValue(prefab, out Stack<GameObject> waiting) && waiting.Count > 0;
        GameObject copy = reused ? waiting.Pop() : Object.Instantiate(prefab, holder);
        prefabOf[copy] = prefab;
        copy.transform.localPosition = position;
        copy.SetActive(true);
        Debug.Log("Pool: " + (reused ? "reused " : "new ") + copy.name);
        return copy;
    }

    public void Despawn(GameObject copy)
    {
        copy.SetActive(false);
        GameObject prefab = prefabOf[copy];
        if (!free.ContainsKey(prefab)) free[prefab] = new Stack<GameObject>();
        free[prefab].Push(copy);
        Debug.Log("Pool: despawned " + copy.name);
    }
}
