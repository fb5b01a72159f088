// Stand-in for the UI plug-in's tweens: run over their duration on the loop, set their value, then call onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    /// <summary>Runs on unscaled time by default, so tweens go on while the game is paused (time scale 0).</summary>
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;
    float wait;
    bool started;

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started) Arm();
        if (wait > 0f)
        {
            wait -= dt;
            if (wait > 0f) return;
            dt = -wait;
        }
        float end = direction > 0f ? 1f : 0f;
        factor = duration > 0f ? Mathf.Clamp01(factor + direction * dt / duration) : end;
        // steps of the frame time add up with a rounding error: the last step ends the tween
        if (Mathf.Abs(factor - end) < 1e-4f) factor = end;
        Set(factor);
        if (factor != end) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>The delay is taken when the tween starts, so a later change of delay waits for the next start.</summary>
    void Arm()
    {
        started = true;
        wait = delay;
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        if (!enabled || !started) Arm();
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>Back to the start of the current direction, value set; the delay waits again.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = direction > 0f ? 0f : 1f;
        Set(factor);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    /// <summary>Sets the tweened value at the given point (0 = from, 1 = to).</summary>
    protected abstract void Set(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Set(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Set(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Set(float t) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); }
}

/// <summary>The widget tweens act on the widget of their object; with none there is nothing to set.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Set(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = Mathf.Lerp(from, to, t);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Set(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, t);
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void Set(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.width = (int)Math.Round(Mathf.Lerp(from, to, t));
    }
}
