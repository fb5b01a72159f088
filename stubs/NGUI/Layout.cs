// Stand-in for the UI plug-in's layout: panel (clip offset), grid with a real Reposition, scroll view, centering on a child.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Start() { Reposition(); }

    /// <summary>Lays the active children out in order, one cell apart, rightwards.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(cellWidth * i, 0f, child.localPosition.z);
            i++;
        }
    }

    public void AddChild(Transform t)
    {
        t.parent = transform;
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    Vector3 startPosition;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { startPosition = transform.localPosition; }

    /// <summary>Scrolls back to the start: the view where it began, the clip offset at zero.</summary>
    public void ResetPosition()
    {
        transform.localPosition = startPosition;
        panel.clipOffset = Vector2.zero;
    }
}

public class UIDragScrollView : MonoBehaviour { }

/// <summary>Sits on the grid inside a scroll view; centering moves the view so the child is at the panel's center.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    /// <summary>The panel's center in this object's local space.</summary>
    public Vector3 GetPanelCenter()
    {
        UIPanel p = GetComponentInParent<UIPanel>();
        if (p == null) return Vector3.zero;
        return transform.InverseTransformPoint(p.transform.TransformPoint(p.clipOffset));
    }

    public void CenterOn(Transform target)
    {
        UIPanel p = GetComponentInParent<UIPanel>();
        if (p != null)
        {
            Vector3 d = p.transform.InverseTransformPoint(target.position) - (Vector3)p.clipOffset;
            d.z = 0f;
            p.transform.localPosition -= d;
            p.clipOffset += (Vector2)d;
        }
        if (onCenter != null) onCenter(target.gameObject);
    }
}
