/*
 * Converts between vector sizes: xy drops z, and asVec3 adds the z given.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector2 xy(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 asVec3(this Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }
}
