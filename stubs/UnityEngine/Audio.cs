// Stand-in for the engine's audio: clips are blank placeholders, sources keep their settings and play state; no sound.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }
}
