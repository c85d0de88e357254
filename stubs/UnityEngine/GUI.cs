// A stand-in for the Unity engine (not the engine): immediate-mode GUI calls, recorded since nothing is drawn.
using System.Collections.Generic;
using GuiRecord = UnityEngine.EngineHost.GuiRecord;

namespace UnityEngine
{
    public class GUI
    {
        internal static List<GuiRecord> s_current = new List<GuiRecord>();
        internal static List<GuiRecord> s_last = new List<GuiRecord>();
        internal static HashSet<string> s_pressNext = new HashSet<string>();
        internal static HashSet<string> s_pressNow = new HashSet<string>();

        static void Record(string kind, string text, Rect position)
        {
            s_current.Add(new GuiRecord(kind, text, position));
        }

        public static void Label(Rect position, string text) { Record("label", text, position); }

        /// <summary>True in the frame in which the host pressed this text.</summary>
        public static bool Button(Rect position, string text)
        {
            Record("button", text, position);
            return s_pressNow.Contains(text);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            Record("texture", image == null ? "" : image.name, position);
        }
    }
}
