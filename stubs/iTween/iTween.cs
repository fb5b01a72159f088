// Stand-in for the tween plug-in's iTween: MoveTo, MoveBy and ScaleTo run on the loop, then send oncomplete.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween: a component added to the moved object. Keys of Hash (any case): position (Vector3 or Transform),
/// amount or x/y/z (MoveBy), scale, time (default 1 s), speed (units per second, instead of time), delay,
/// easetype (EaseType or its name; linear when missing or unknown), islocal, oncomplete, oncompletetarget
/// (the moved object when missing). The start value is taken when the delay is over.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        spring,
        easeInQuad,
        easeInCubic,
        easeInOutQuad,
        easeInOutSine,
        easeInBack,
        easeOutBack
    }

    enum Kind { MoveTo, MoveBy, ScaleTo }

    Kind kind;
    Hashtable args;
    bool running, local;
    float delay, duration, elapsed;
    Vector3 from, to;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }

    /// <summary>Stops every tween in the world.</summary>
    public static void Stop()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>()) tween.End();
    }

    /// <summary>Stops the tweens of one object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Number("delay", args, 0f);
    }

    static float Number(string key, Hashtable args, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    void Begin()
    {
        running = true;
        local = args["islocal"] is bool && (bool)args["islocal"];
        ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.linear;
        EaseType named;
        if (args["easetype"] is string && Enum.TryParse((string)args["easetype"], true, out named)) ease = named;
        if (kind == Kind.ScaleTo)
        {
            from = transform.localScale;
            to = (Vector3)args["scale"];
        }
        else
        {
            from = local ? transform.localPosition : transform.position;
            object position = args["position"];
            if (kind == Kind.MoveTo) to = position is Transform ? ((Transform)position).position : (Vector3)position;
            else if (args["amount"] is Vector3) to = from + (Vector3)args["amount"];
            else to = from + new Vector3(Number("x", args, 0f), Number("y", args, 0f), Number("z", args, 0f));
        }
        float speed = Number("speed", args, 0f);
        duration = speed > 0f ? Vector3.Distance(from, to) / speed : Number("time", args, 1f);
    }

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            Begin();
        }
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Vector3 value = from + (to - from) * Ease(ease, t);
        if (kind == Kind.ScaleTo) transform.localScale = value;
        else if (local) transform.localPosition = value;
        else transform.position = value;
        if (t < 1f) return;
        End();
        string message = args["oncomplete"] as string;
        if (message == null) return;
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    static float Ease(EaseType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case EaseType.spring: return 1f - Mathf.Pow(1f - t, 3f) * Mathf.Cos(3f * Mathf.PI * t);
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
            case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * ((back + 1f) * t + back) + 1f;
            default: return t;
        }
    }
}
