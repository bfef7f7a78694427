// Stand-in for the engine's immediate-mode GUI (GUI, GUIStyle, GUIUtility): nothing is drawn, and
// the engine stand-in never calls OnGUI; the clipboard is kept in memory.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Draws nothing: there is no screen.</summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUIUtility
    {
        /// <summary>The device's clipboard, kept for the process.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }
}
