/*
 * MonoBehaviour base that caches its transform and GameObject when enabled, looks components up by
 * type argument, and wraps Unity's name-based Invoke, InvokeRepeating and CancelInvoke. Each
 * wrapper logs a warning and skips the call on an empty name or a negative time. The delegate
 * overloads pass only the method's name, so the target must be a method Unity can find by that
 * name on this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarsBehaviour : MonoBehaviour
{
    public delegate void C_Task();

    protected Transform thisTransform;
    protected GameObject thisGO;

    void OnEnable()
    {
        // Refreshed on every enable, so these fields are unset until OnEnable has run.
        thisTransform = transform;
        thisGO = gameObject;
    }

    // Returns the attached "MonoBehaviour" that inherits from the interface "T"
    public MarsBehaviour GetInterfaceComponent<MarsBehaviour>() where MarsBehaviour : class
    {
        // The type parameter named MarsBehaviour hides the class name here; null results when no
        // such component is attached.
        return GetComponent(typeof(MarsBehaviour)) as MarsBehaviour;
    }

    // Returns the array of MonoBehaviour's that inherit from the interface "T"
    public static List<MarsBehaviour> FindObjectsOfInterface<MarsBehaviour>() where MarsBehaviour : class
    {
        // A GameObject carrying several MonoBehaviours yields its match once for each of them.
        MonoBehaviour[] monoBehaviours = FindObjectsOfType<MonoBehaviour>();

        List<MarsBehaviour> list = new List<MarsBehaviour>();

        foreach (MonoBehaviour behaviour in monoBehaviours)
        {
            MarsBehaviour component = behaviour.GetComponent(typeof(MarsBehaviour)) as MarsBehaviour;

            if (component != null)
            {
                list.Add(component);
            }
        }

        return list;
    }

    public void C_Invoke(C_Task task, float time)
    {
        C_Invoke(task.Method.Name, time);
    }

    public void C_Invoke(string methodName, float time)
    {
        if (string.IsNullOrEmpty(methodName))
        {
            Debug.LogWarning(methodName + " is null");
            return;
        }

        // A zero delay passes; only negative values are refused.
        if (time < 0.0f)
        {
            Debug.LogWarning(time + " is low to 0");
            return;
        }

        Invoke(methodName, time);
    }

    public void C_InvokeRepeating(string methodName, float time, float rate)
    {
        if (string.IsNullOrEmpty(methodName))
        {
            Debug.LogWarning(methodName + " is null");
            return;
        }

        if (time < 0.0f)
        {
            Debug.LogWarning(time + " is low to 0");
            return;
        }
        if (rate < 0.0f)
        {
            Debug.LogWarning(rate + " is low to 0");
            return;
        }

        InvokeRepeating(methodName, time, rate);
    }

    public void C_CancelInvoke(C_Task task)
    {
        C_CancelInvoke(task.Method.Name);
    }

    public void C_CancelInvoke(string methodName)
    {
        if (string.IsNullOrEmpty(methodName))
        {
            Debug.LogWarning(methodName + " is null");
            return;
        }

        CancelInvoke(methodName);
    }
}
