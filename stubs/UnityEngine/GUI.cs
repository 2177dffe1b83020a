// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, styles) recording what is drawn, with host presses.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is painted: labels drawn during the frame's OnGUI are kept in DrawnLabels, and a press queued with
    /// Press(text) is reported by the next Button or Toggle drawn with that text.
    /// </summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static readonly List<string> s_Presses = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        public static Color contentColor { get; set; } = Color.white;

        /// <summary>Stand-in only: the label texts drawn in this frame's OnGUI, in order.</summary>
        public static List<string> DrawnLabels { get; } = new List<string>();

        /// <summary>Stand-in only: the next Button/Toggle drawn with this text reports a click.</summary>
        public static void Press(string text)
        {
            s_Presses.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            return TakePress(text);
        }

        internal static bool TakePress(string text)
        {
            return s_Presses.Remove(text);
        }

        internal static void BeginFrame()
        {
            DrawnLabels.Clear();
        }

        internal static void Clear()
        {
            DrawnLabels.Clear();
            s_Presses.Clear();
            skin = new GUISkin();
            contentColor = Color.white;
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }

        /// <summary>Calls the window function at once and returns the rect unchanged (no dragging).</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.DrawnLabels.Add(text);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.TakePress(content.text);
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            return GUI.TakePress(content.text) ? !value : value;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUIContent
    {
        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }

        public string text { get; set; }

        public string tooltip { get; set; }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }
}
