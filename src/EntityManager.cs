/*
 * Keeps a static list of every registered Entity and, only while the game state is Game, passes
 * the frame time to each active and enabled one; ResetAllEntities sends them all back to their
 * start positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityManager : MonoBehaviour
{
    public static List<Entity> allEnts = new List<Entity>();
    /// <summary>
    /// Tracks allEnts.Count through the Add and Remove calls, and both loops stop at this value.
    /// </summary>
    private static int count = 0;

    public static void AddEntity(Entity ent)
    {
        allEnts.Add(ent);
        count++;
    }

    public static void RemoveEntity(Entity ent)
    {
        allEnts.Remove(ent);
        count--;
    }

    void Update()
    {
        if (GameController.currentState == GameStates.Game)
        {
            for (int i = 0; i < count; i++)
            {
                if (allEnts[i].isActiveAndEnabled)
                {
                    allEnts[i].EntityUpdate(Time.deltaTime);
                }
            }
        }
    }
    
    
    public static void ResetAllEntities()
    {
        for (int i = 0; i < count; i++)
        {
            // Skips entries whose Unity object has been destroyed.
            if (allEnts[i] != null)
            {
                allEnts[i].Restart();
            }
        }
    }

}
