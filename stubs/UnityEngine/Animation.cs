// Stand-in for the engine's animation types: data holders; states are set and read back, nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour { }

    public class AnimationClip : Object { }
}
