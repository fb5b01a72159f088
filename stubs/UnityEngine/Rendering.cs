// Stand-in for the engine's rendering types: data holders (no rendering); Camera's point conversions are plain math.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component { }

    public class ParticleRenderer : Renderer { }

    public class Camera : Behaviour { }

    public struct Rect { }

    public struct Bounds { }

    public struct LayerMask { }

    public class ParticleSystem : Component { }

    public class ScriptableObject : Object { }
}
