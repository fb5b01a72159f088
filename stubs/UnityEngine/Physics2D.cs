// Stand-in for the engine's 2D physics: bodies integrate velocity and gravity each fixed step; colliders hold
// their data; no contacts are found (the host or a test delivers OnTriggerEnter2D and the rest); queries hit nothing.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class Rigidbody2D : Component { }

    public class Collision2D { }

    public static class Physics2D { }
}
