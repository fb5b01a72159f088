// Stand-in for the 2D sprite plug-in's sprite and camera components: data holders, nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dCamera : MonoBehaviour
{
    public bool usePreCull = true;
}
