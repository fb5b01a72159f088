// Stand-in for the UI plug-in's event camera and tools: delivers OnPress/OnClick by message to an object that a tap can
// reach (active, with an enabled collider), which is how the host clicks; finds no object under a screen point (the
// engine stand-in draws nothing); layer setting.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Last hit of Raycast.</summary>
    public static RaycastHit lastHit;

    /// <summary>The camera of the first UI camera that is on.</summary>
    public static Camera currentCamera
    {
        get
        {
            foreach (UICamera c in FindObjectsOfType<UICamera>())
            {
                if (c.enabled) return c.GetComponent<Camera>();
            }
            return null;
        }
    }

    /// <summary>Nothing is laid out on a screen here, so no object is found under a point, as the engine's raycasts.</summary>
    public static bool Raycast(Vector3 screenPos)
    {
        lastHit = default(RaycastHit);
        return false;
    }

    /// <summary>The host's click on an active object: OnPress(true), OnPress(false), then OnClick, sent to its scripts.
    /// False when the object is missing, inactive or has no enabled collider, as a tap's raycast finds nothing there.</summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy || !System.Array.Exists(go.GetComponents<Collider>(), c => c.enabled)) return false;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (go.activeInHierarchy) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public static class NGUITools
{
    /// <summary>Puts the object and all below it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }
}
