// Stand-in for the engine's immediate-mode GUI: nothing is drawn; the labels of the frame are recorded for the host
// to read, and a button answers the host's click.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> labels = new List<string>();
        static int frame = -1;
        static string clicked;

        static GUI() { Engine.Resetting += () => { labels.Clear(); clicked = null; }; }

        /// <summary>Stand-in only: the texts of the labels drawn in the last frame that drew any.</summary>
        public static IList<string> Labels { get { return labels.AsReadOnly(); } }

        /// <summary>Stand-in only: the host's click on the button with this text, answered at its next draw.</summary>
        public static void Click(string text) { clicked = text; }

        public static bool Button(Rect position, string text)
        {
            if (clicked != text) return false;
            clicked = null;
            return true;
        }

        public static void Label(Rect position, string text)
        {
            if (frame != Time.frameCount) labels.Clear();
            frame = Time.frameCount;
            labels.Add(text);
        }
    }
}
