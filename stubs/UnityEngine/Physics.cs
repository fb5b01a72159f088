// Stand-in for the engine's 3D physics: bodies integrate velocity and gravity each fixed step; colliders hold
// their data; no contacts are found (the host or a test delivers collision messages); raycasts hit nothing.
namespace UnityEngine
{
    public class Collider : Component { }

    public class SphereCollider : Collider { }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider { }

    public class Rigidbody : Component { }

    public class PhysicMaterial : Object { }

    public class Collision { }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit { }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

    public static class Physics { }
}
