/*
 * A serializable pair of integer x and y values, with no operations.
 */
using System;

[Serializable]
public struct Vec2Int
{
    public int x;
    public int y;
}
