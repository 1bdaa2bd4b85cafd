// Stand-in of the Unity engine's immediate-mode GUI and gizmos (GUI, GUILayout, GUIStyle, GUISkin, Gizmos): nothing is drawn. The engine loop calls OnGUI once a frame; the labels and buttons it draws are kept for the host's screen, and a button tapped by its label is pressed in the next OnGUI. Not Unity's code.
using System.Collections.Generic;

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
        public static void Label(Rect position, string text, GUIStyle style) => Drawn.Add(("label", text));

        /// <summary>What the last frame's OnGUI calls drew, in order: ("label", text) or ("button", text).</summary>
        public static readonly List<(string Kind, string Text)> Drawn = new List<(string, string)>();

        /// <summary>The labels of OnGUI buttons tapped: GUILayout.Button with such a label is pressed in the next frame's OnGUI.</summary>
        public static readonly HashSet<string> Taps = new HashSet<string>();
    }

    public static partial class GUILayout
    {
        public static bool Button(string text)
        {
            GUI.Drawn.Add(("button", text));
            return GUI.Taps.Remove(text);
        }

        public static void Label(string text, GUIStyle style) => GUI.Drawn.Add(("label", text));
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
