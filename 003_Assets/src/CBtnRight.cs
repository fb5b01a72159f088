/*
 * Plays the scale tween forward while the button is held and reverses it on release.
 */
using UnityEngine;

public class CBtnRight : MarsBehaviour
{
    public TweenScale scaleTween;

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            scaleTween.PlayForward();
        }
        else
        {
            scaleTween.PlayReverse();
        }
    }
}
