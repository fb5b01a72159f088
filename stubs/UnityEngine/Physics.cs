// Stand-in for the engine's 3D physics: bodies integrate velocity and gravity each fixed step; colliders hold
// their data; no contacts are found (the host or a test delivers collision messages); a raycast hits the nearest
// enabled box collider it crosses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public PhysicMaterial material { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CharacterController : Collider { }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112
    }

    /// <summary>Each fixed step: velocity from the forces added, gravity and drag, frozen axes held, then position.</summary>
    public class Rigidbody : Component
    {
        Vector3 force;

        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public int solverIterationCount { get; set; }
        public float sleepVelocity { get; set; } = 0.14f;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public void AddForce(Vector3 f) { force += f; }

        /// <summary>A body at rest (slower than sleepVelocity with no force on it) sleeps.</summary>
        public bool IsSleeping() { return force == Vector3.zero && velocity.sqrMagnitude < sleepVelocity * sleepVelocity; }

        internal override void EngineFixedStep()
        {
            if (isKinematic)
            {
                force = Vector3.zero;
                return;
            }
            float dt = Time.fixedDeltaTime;
            Vector3 v = (velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt) * Mathf.Max(0f, 1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            force = Vector3.zero;
            transform.position += v * dt;
        }
    }

    public class PhysicMaterial : Object { }

    /// <summary>What the engine reports of a contact; the host builds one to deliver OnCollisionEnter and the rest.</summary>
    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
    }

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

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

    public enum CollisionDetectionMode { Discrete = 0 }

    /// <summary>Settings only: gravity, and the layer and collider pairs set to ignore each other, read back by the Get methods.</summary>
    public static class Physics
    {
        static readonly HashSet<KeyValuePair<int, int>> ignoredLayers = new HashSet<KeyValuePair<int, int>>();
        static readonly HashSet<KeyValuePair<int, int>> ignoredColliders = new HashSet<KeyValuePair<int, int>>();

        static Physics() { Engine.Resetting += Reset; }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The nearest enabled BoxCollider of an active object on a layer in the mask that the ray enters within
        /// maxDistance; its box is unrotated, from the transform's position and lossyScale with the collider's center and
        /// size. A ray that starts inside a box does not hit it, as in the engine. The default mask leaves out layer 2
        /// (Ignore Raycast), as the engine's default raycast layers do.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2))
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                Vector3 scale = box.transform.lossyScale;
                Vector3 center = box.transform.position + Vector3.Scale(box.center, scale);
                Vector3 half = Vector3.Scale(box.size, scale) / 2f;
                // the distances at which the ray is between each pair of faces (a zero component divides to infinity,
                // or to NaN for a ray along a face, which is no hit)
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float a = (center[i] - Mathf.Abs(half[i]) - origin[i]) / d[i], b = (center[i] + Mathf.Abs(half[i]) - origin[i]) / d[i];
                    enter = Mathf.Max(enter, Mathf.Min(a, b));
                    leave = Mathf.Min(leave, Mathf.Max(a, b));
                }
                if (!(enter >= 0f && enter <= leave && enter <= nearest)) continue;
                nearest = enter;
                hitInfo.collider = box;
                hitInfo.point = origin + d * enter;
            }
            return hitInfo.collider != null;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { Set(ignoredLayers, Pair(layer1, layer2), ignore); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(Pair(layer1, layer2)); }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            Set(ignoredColliders, Pair(collider1.GetInstanceID(), collider2.GetInstanceID()), ignore);
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            return ignoredColliders.Contains(Pair(collider1.GetInstanceID(), collider2.GetInstanceID()));
        }

        static KeyValuePair<int, int> Pair(int a, int b) { return new KeyValuePair<int, int>(Mathf.Min(a, b), Mathf.Max(a, b)); }

        static void Set(HashSet<KeyValuePair<int, int>> set, KeyValuePair<int, int> pair, bool ignore)
        {
            if (ignore) set.Add(pair);
            else set.Remove(pair);
        }

        static void Reset()
        {
            ignoredLayers.Clear();
            ignoredColliders.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
