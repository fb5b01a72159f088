// Stand-in for the engine's rendering types: data holders (no rendering).
namespace UnityEngine
{
    public class Material : Object { }

    public class MeshFilter : Component { }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 center { get; }
        public Vector3 size { get; }
    }

    public class ParticleSystem : Component { }

    public class ScriptableObject : Object { }

    /// <summary>The display: a fixed size, as no window is opened.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
