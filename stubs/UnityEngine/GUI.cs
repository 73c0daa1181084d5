// Stand-in for Unity's immediate-mode GUI: GUI and GUILayout record what OnGUI draws each frame
// for the host's `show`, and a button reports a press that the host queued.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyle() { }
        /// <summary>
        /// Copies only fontSize and the normal text color, leaving alignment, wordWrap and
        /// background at their defaults. Unity's copy constructor copies every setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; } }
    }
    public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUILayoutOption { }
    public class GUISkin { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(); }

    public static class GUI
    {
        /// <summary>What OnGUI drew this frame: "label: text", "button: text", "box: text".</summary>
        public static readonly List<string> Drawn = new List<string>();
        /// <summary>Button captions the host pressed, reported by the next frame's GUI.Button.</summary>
        public static readonly HashSet<string> Pressed = new HashSet<string>();
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static GUISkin skin = new GUISkin();
        public static int depth;
        internal static bool Press(string text) { Drawn.Add("button: " + text); return Pressed.Remove(text); }
        public static void Label(Rect r, string text) { Drawn.Add("label: " + text); }
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, text); }
        public static void Box(Rect r, string text) { Drawn.Add("box: " + text); }
        public static void Box(Rect r, string text, GUIStyle style) { Box(r, text); }
        public static bool Button(Rect r, string text) { return Press(text); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Press(text); }
        /// <summary>
        /// Returns the text unchanged, so a field can never be edited here, unlike Unity, which
        /// returns what the user typed.
        /// </summary>
        public static string TextField(Rect r, string text) { Drawn.Add("field: " + text); return text; }
        public static string TextArea(Rect r, string text) { Drawn.Add("area: " + text); return text; }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] o) { GUI.Drawn.Add("label: " + text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { Label(text); }
        public static void Box(string text, params GUILayoutOption[] o) { GUI.Drawn.Add("box: " + text); }
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Press(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Press(text); }
        public static string TextArea(string text, params GUILayoutOption[] o) { GUI.Drawn.Add("area: " + text); return text; }
        public static string TextField(string text, params GUILayoutOption[] o) { GUI.Drawn.Add("field: " + text); return text; }
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// The scroll position comes back unchanged, so no scrolling happens here.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] o) { return pos; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
    }
}
