// Stand-in for the engine's rendering types: data holders (no rendering); Camera's point conversions are plain math.
namespace UnityEngine
{
    public class Material : Object { }

    public struct Bounds { }

    public class ParticleSystem : Component { }

    public class ScriptableObject : Object { }
}
