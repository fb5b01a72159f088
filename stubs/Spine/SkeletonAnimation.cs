// Stand-in for the skeletal-animation runtime's engine components (SkeletonRenderer, SkeletonAnimation, SkeletonDataAsset).
// Global namespace, as most callers reach them with no using; Spine.Unity holds only the reset delegate, for the using
// lines that name it. No art: the data is blank, and so is the skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
}

public class SkeletonDataAsset : ScriptableObject
{
    public float scale = 0.01f;
    internal readonly Spine.SkeletonData data = new Spine.SkeletonData();
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    [System.NonSerialized] Spine.Skeleton current;

    [field: System.NonSerialized]
    public event Spine.Unity.SkeletonRendererDelegate OnReset;

    /// <summary>Built on first use, so a caller may reach it before this component's Awake.</summary>
    public Spine.Skeleton skeleton
    {
        get
        {
            if (current == null) Reset();
            return current;
        }
    }

    void Awake()
    {
        if (current == null) Reset();
    }

    /// <summary>Builds a new skeleton (setup pose) from the data asset, or from blank data without one.</summary>
    public virtual void Reset()
    {
        current = new Spine.Skeleton(skeletonDataAsset != null ? skeletonDataAsset.data : new Spine.SkeletonData());
        if (OnReset != null) OnReset(this);
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public float timeScale = 1f;
    [System.NonSerialized] Spine.AnimationState animationState;

    public Spine.AnimationState state
    {
        get
        {
            if (animationState == null) Reset();
            return animationState;
        }
    }

    /// <summary>A new skeleton and a new animation state with no tracks and no handlers.</summary>
    public override void Reset()
    {
        animationState = new Spine.AnimationState();
        base.Reset();
    }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}
