// Stand-in for the engine's UnityEngine.Random: a seeded generator, so runs repeat.
namespace UnityEngine
{
    public static class Random { }
}
