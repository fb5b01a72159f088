// Stand-in for the engine's UnityEngine.Debug: each call prints one line to standard output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + Trace(exception));
        }

        /// <summary>The frames of the project's code, innermost first, on one line; files by name.</summary>
        static string Trace(Exception e)
        {
            List<string> frames = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                string frame = line.Trim();
                if (frame.StartsWith("at System.")) continue;
                int file = frame.IndexOf(" in ");
                if (file >= 0) frame = frame.Substring(0, file + 4) + Path.GetFileName(frame.Substring(file + 4));
                frames.Add(frame);
            }
            return string.Join(" ", frames);
        }
    }
}
