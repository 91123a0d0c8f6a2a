// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle). Nothing is drawn:
// each OnGUI pass records its labels, boxes and buttons for the host to print, and a button
// returns true in the pass after the host clicks the name it shows; a click no button takes lapses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle { public int fontSize; }
    public class GUILayoutOption { }

    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();
        public static string click;

        internal static void Draw(string kind, string text) => drawn.Add(kind + " " + text);
        internal static bool Press(Texture image, string text)
        {
            string name = image ? image.name : text;
            Draw("Button", name);
            if (click == null || click != name) return false;
            click = null;
            return true;
        }

        public static void Label(Rect position, string text) => Draw("Label", text);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Press(image, null);
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginArea(Rect screenRect, GUIStyle style = null) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Label(string text, GUIStyle style) => GUI.Draw("Label", text);
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw("Box", text);
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw("Box", image ? image.name : "");
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Press(image, null);
    }
}
