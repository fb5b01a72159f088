// Stand-in for the engine's audio: clips are blank placeholders, sources keep their settings and play state; no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank clip lasts no time.</summary>
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}
