// Stand-in for the engine's UnityEngine.Application: scene loading through the host's scene table, quit, data path.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        /// <summary>Loads the named scene at the end of the frame; objects not kept by DontDestroyOnLoad go.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }

        public static void Quit() { Engine.Quit(); }
    }
}
