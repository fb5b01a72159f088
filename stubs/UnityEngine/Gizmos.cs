// Stand-in for the engine's editor gizmos: drawn only in the editor, so every call does nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
