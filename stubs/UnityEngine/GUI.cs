// Stand-in for Unity's immediate-mode GUI: OnGUI calls are recorded as the frame's GUI texts;
// a text field hands back what the host typed into it (GUI.TypedText).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The GUI event of the frame: the key pressed this frame, if any.</summary>
    public class Event
    {
        public static Event current => new Event { keyCode = Input.FirstKeyDown() };
        public KeyCode keyCode { get; private set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        /// <summary>The labels and boxes drawn by this frame's OnGUI calls.</summary>
        public static readonly List<string> Drawn = new List<string>();
        /// <summary>What the host typed into the GUI's text field, handed back by TextField.</summary>
        public static string TypedText { get; set; }

        public static Color backgroundColor { get; set; } = Color.white;

        public static void Box(Rect position, string text) { if (text.Length > 0) Drawn.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) => Drawn.Add(text);
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            if (TypedText == null) return text;
            var typed = TypedText;
            TypedText = null;
            return typed;
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }
}
