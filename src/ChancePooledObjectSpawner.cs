/*
 * Rolls against spawnChance on Init to take a prefab instance from ObjectPool as a centred child,
 * and returns it to the pool when this object is disabled.
 */
using UnityEngine;

public class ChancePooledObjectSpawner : Spawner
{
    [SerializeField] private GameObject prefab;
    [SerializeField] [Range(0,100)] private float spawnChance;
    private bool hasSpawned;
    private GameObject spawnedObject;

    protected override void Awake()
    {
        spawnRadius = float.MaxValue;
        base.Awake();
    }

    public override void Init()
    {
        if (spawnedObject == null)
        {
            // Integer Random.Range excludes 100, giving 0 to 99, so with spawnChance 30 the values
            // 0 to 29 pass, a 30% chance.
            int rand = Random.Range(0, 100);
            if (rand < spawnChance)
            {
                spawnedObject = ObjectPool.GetObj(prefab);
                spawnedObject.transform.SetParent(transform, false);
                spawnedObject.transform.localScale = prefab.transform.localScale;
                spawnedObject.transform.localPosition = Vector3.zero;
            }
        }
    }
    
    private void OnDisable()
    {
        if (spawnedObject != null)
        {
            ObjectPool.Recycle(prefab, spawnedObject);
            // Clearing the reference lets the next Init roll again.
            spawnedObject = null;
        }
    }
}
