// Stand-in for the engine's asset bundles: no bundle is ever loaded.
namespace UnityEngine
{
    public class AssetBundle : Object { }

    public class AssetBundleRequest : YieldInstruction { }
}
