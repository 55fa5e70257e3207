/*
 * Reuses inactive copies per prefab: Recycle deactivates an object onto its prefab's stack, and
 * GetObj pops and reactivates one, instantiating only when none waits. Stacks are keyed by prefab,
 * so Recycle needs the prefab that GetObj was given.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps recycled copies of each prefab, inactive, for the next GetObj of that prefab.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

    public static GameObject GetObj(GameObject prefab)
    {
        Stack<GameObject> pool;
        // A prefab never recycled, or whose stack is empty, gets a new instance.
        GameObject obj = pools.TryGetValue(prefab, out pool) && pool.Count > 0 ? pool.Pop() : Object.Instantiate(prefab);
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(GameObject prefab, GameObject obj)
    {
        obj.SetActive(false);
        Stack<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<GameObject>();
            pools.Add(prefab, pool);
        }
        pool.Push(obj);
    }
}
