// Stand-in for the Unity engine: IMGUI. Labels are recorded for the player; a button returns true
// once when the player presses it.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Simulation.AddLabel(text, style.normal.textColor);
        }

        public static bool Button(Rect position, string text)
        {
            if (Simulation.pressedButton == text)
            {
                Simulation.pressedButton = null;
                return true;
            }
            return false;
        }
    }
}
