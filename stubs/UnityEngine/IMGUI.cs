// Stand-in of the Unity engine's immediate-mode GUI and gizmos (GUI, GUILayout, GUIStyle, GUISkin, Gizmos): values only, nothing is drawn and no button is ever pressed. Not Unity's code.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0 }

    public partial class GUIStyleState { public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f); }

    public partial class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
    }

    public sealed partial class GUISkin
    {
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
    }

    public static partial class GUI
    {
        private static GUISkin _skin;
        public static GUISkin skin { get => _skin ??= new GUISkin(); set => _skin = value; }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static partial class GUILayout
    {
        public static bool Button(string text) => false;
        public static void Label(string text, GUIStyle style) { }
        public static void Space(float pixels) { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
