// Stand-in for the engine's immediate-mode GUI: nothing is drawn; the labels of the frame are recorded for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> labels = new List<string>();
        static int frame = -1;

        static GUI() { Engine.Resetting += () => labels.Clear(); }

        /// <summary>Stand-in only: the texts of the labels drawn in the last frame that drew any.</summary>
        public static IList<string> Labels { get { return labels.AsReadOnly(); } }

        public static void Label(Rect position, string text)
        {
            if (frame != Time.frameCount) labels.Clear();
            frame = Time.frameCount;
            labels.Add(text);
        }
    }
}
