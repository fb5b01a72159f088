// Stand-in for the engine's rendering types: data holders (no rendering); Camera's point conversions are plain math.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component { }

    public class MeshFilter : Component { }

    public class ParticleRenderer : Renderer { }

    public class Camera : Behaviour { }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float x { get; }
        public float y { get; }
        public float width { get; }
        public float height { get; }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 center { get; }
        public Vector3 size { get; }
    }

    public struct LayerMask { }

    public class ParticleSystem : Component { }

    public class ScriptableObject : Object { }

    /// <summary>The display: a fixed size, as no window is opened.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
