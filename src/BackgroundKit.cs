/*
 * Keeps a rectangle relative to this object, draws it when selected, and tests whether a world
 * point falls inside it.
 */
using UnityEngine;

public class BackgroundKit : MonoBehaviour {
    public Rect backgroundRect;
    public Vec2Int location;

    private void OnDrawGizmosSelected() {
        Gizmos.color = ColorDefs.DarkGoldenrod;
        Gizmos.DrawWireCube(transform.position.xy() + backgroundRect.position, backgroundRect.size);
    }

    public bool CheckPointInRect(Vector3 position) {
        // Adding half the size makes the test treat backgroundRect.position as the centre,
        // matching the gizmo drawn centred at that offset.
        return backgroundRect.Contains(position - transform.position + backgroundRect.size.asVec3(0) * 0.5f);
    }
}
