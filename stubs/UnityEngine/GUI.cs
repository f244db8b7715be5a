// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn, but what each frame's OnGUI
// puts on screen is kept in GUI.drawn, and a button or slider answers a tap released inside it.
// Own code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public Font font;
        public float fixedHeight;
        public Vector2 contentOffset;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        // The texts shown this frame, each with its rectangle (GUI space: origin top left).
        public static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

        internal static void BeginFrame() { drawn.Clear(); }

        // A tap released this frame inside r; the pointer is turned into GUI space.
        static bool Tapped(Rect r)
        {
            Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButtonUp(0) && r.Contains(p);
        }

        public static void Label(Rect position, string text) { drawn.Add(new KeyValuePair<Rect, string>(position, text)); }
        public static void Box(Rect position, string text) { drawn.Add(new KeyValuePair<Rect, string>(position, text)); }

        public static bool Button(Rect position, string text)
        {
            drawn.Add(new KeyValuePair<Rect, string>(position, text));
            return Tapped(position);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (!Tapped(position)) return value;
            float x = Input.mousePosition.x - position.x;
            return Mathf.Lerp(leftValue, rightValue, x / position.width);
        }
    }
}
