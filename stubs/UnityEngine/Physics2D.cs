// Stand-in for the engine's 2D physics: bodies integrate velocity and gravity each fixed step; colliders hold
// their data; no contacts are found (the host or a test delivers OnTriggerEnter2D and the rest); queries hit nothing.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        internal override void EngineFixedStep()
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
            transform.Rotate(0f, 0f, angularVelocity * dt);
        }
    }

    /// <summary>What OnCollisionEnter2D receives; the host or a test builds it for the object that was hit.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static Physics2D() { Engine.Resetting += () => gravity = new Vector2(0f, -9.81f); }

        /// <summary>No contacts are found, so there is nothing to ignore.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return null; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) { return null; }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
    }
}
