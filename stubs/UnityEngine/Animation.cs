// Stand-in for the engine's animation types: data holders; the state played and the parameters set are kept,
// nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        /// <summary>The state last played (read back by the host and tests).</summary>
        public string playing { get; private set; }

        public void Play(string stateName) { playing = stateName; }

        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class AnimationClip : Object { }
}
