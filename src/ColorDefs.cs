/*
 * A named colour, its 0–255 channel values scaled to Unity's 0–1 range.
 */
using UnityEngine;

public static class ColorDefs
{
    public static readonly Color DarkGoldenrod = new Color(184 / 255f, 134 / 255f, 11 / 255f);
}
