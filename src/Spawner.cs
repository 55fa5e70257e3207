using UnityEngine;

/// <summary>
/// Calls Init once the Player comes within spawnRadius, and once again after each Restart.
/// </summary>
public class Spawner : Entity
{
    public float spawnRadius = 10f;
    private bool initialised;

    public virtual void Init()
    {
    }

    public override void EntityUpdate(float dt)
    {
        if (!initialised && Vector3.Distance(Player.instance.transform.position, m_transform.position) <= spawnRadius)
        {
            initialised = true;
            Init();
        }
    }

    public override void Restart()
    {
        base.Restart();
        initialised = false;
    }
}
