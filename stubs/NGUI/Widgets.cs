// Stand-in for the UI plug-in's widgets (sprite, label, texture, button, toggle, input): they hold their values, a button runs
// its click list; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>What the widgets share: color (alpha is its a) and size in pixels.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    Material mat;
    public Rect uvRect;

    /// <summary>As the art that no file holds, a blank material until one is set.</summary>
    public Material material
    {
        get { return mat ?? (mat = new Material()); }
        set { mat = value; }
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>Set in the scene: what a click on the button runs, while the button is on.</summary>
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}
