/*
 * Base class for scene objects that EntityManager updates and resets: each one registers itself in
 * Awake, remembers its starting position for Restart, and unregisters when destroyed.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    protected Vector3 startPos;

    protected Transform m_transform;
    protected virtual void Awake()
    {
        m_transform = transform;
        startPos = m_transform.position;
        EntityManager.AddEntity(this);
    }

    public virtual void Restart()
    {
        m_transform.position = startPos;
    }

    protected virtual void OnDestroy()
    {
        EntityManager.RemoveEntity(this);
    }

    //一个父类方法
    public virtual void EntityUpdate(float dt)
    {

    }
}
