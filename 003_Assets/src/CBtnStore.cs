/*
 * Store button of type Buy or Try. It forwards clicks to ClickEvent and animates on press until
 * SetDisable runs. After that, presses and clicks are ignored, the UIButton is turned off and the
 * sprite takes disableColor.
 */
using UnityEngine;

public class CBtnStore : MarsBehaviour
{
    public enum BtnType
    {
        Buy,
        Try
    }

    public delegate void ClickDelegate();

    public ClickDelegate ClickEvent;

    public Color disableColor;

    public UISprite btnSprite;

    public UIButton btnScript;

    public BtnType theType;

    public TweenScale scaleTween;

    private bool isHave;

    private void OnPress(bool isPress)
    {
        if (isHave)
        {
            return;
        }
        if (isPress)
        {
            scaleTween.PlayForward();
        }
        else
        {
            scaleTween.PlayReverse();
        }
    }

    private void OnClick()
    {
        if (isHave)
        {
            return;
        }
        if (ClickEvent != null)
        {
            ClickEvent();
        }
    }

    internal void SetDisable()
    {
        btnScript.enabled = false;
        isHave = true;
        btnSprite.color = disableColor;
    }
}
