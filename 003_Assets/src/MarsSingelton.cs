/*
 * Lazily resolves a single T: it reuses the cached instance, else searches the scene, else creates
 * a hidden GameObject flagged HideAndDontSave and adds T to it.
 */
using UnityEngine;

public class MarsSingelton<T> : MarsBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
            }

            if (_instance == null)
            {
                GameObject obj = new GameObject();
                obj.hideFlags = HideFlags.HideAndDontSave;
                _instance = obj.AddComponent(typeof(T)) as T;
            }

            return _instance;
        }
    }
}
