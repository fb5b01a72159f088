/*
 * Plays boss Spine clips on track 0, attaches completion callbacks to the current clip, and
 * reports playback progress as a fraction.
 */
using UnityEngine;
using Spine;

/// <summary>
/// Bosses animation controller.
/// </summary>
public class BossAnimation : EnemyAnimation
{
    public void SetAnim(string animName, bool isLoop)
    {
        m_skeletonAnimation.state.SetAnimation(0, animName, isLoop);
    }

    public void AnimComplete(Spine.AnimationState.CompleteDelegate animComplete)
    {
        // Hooks only the entry now on track 0, so call it after SetAnim for the intended clip.
        m_skeletonAnimation.state.GetCurrent(0).Complete += animComplete;
    }

    // 获取当前动画时间 0-1表示
    public float GetAnimTime()
    {
        float curTime = 0;
        curTime = GetTime() / GetEndTime();
        return curTime;
    }
}
