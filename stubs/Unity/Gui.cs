// Stands in for the Unity engine's IMGUI, gizmos and Inspector attributes: labels are recorded
// for the host's listing and gizmos are printed, as nothing is rendered here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) => Debug.Log("[Engine] Gizmos.DrawWireCube centre " + center + " size " + size + " " + color);
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) => this.text = text;
    }

    public class GUIStyle
    {
        public int fontSize = 20;
        // One line's height.
        public float CalcHeight(GUIContent content, float width) => fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static void Label(Rect position, string text) => EngineLoop.labels.Add((position, text, color));
    }

    public abstract class PropertyAttribute : Attribute { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
