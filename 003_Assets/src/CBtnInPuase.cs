/*
 * Handles the buttons of the pause menu. Each instance is given a BtnMark in the inspector, and a
 * click is routed by that mark to a handler. A handler either asks the UIManager singleton to open
 * a submenu, tells GameManager to change state and end the game, or toggles music or sound effects
 * on AudioManager. The toggle buttons show one of two child objects for the current audio setting,
 * refreshed on enable and after each toggle.
 */
using UnityEngine;

public class CBtnInPuase : MonoBehaviour
{
    public enum BtnMark
    {
        Menu,
        Continue,
        Sound,
        Yes,
        No,
        SoundEffect,
        Music,
        Back,
    }

    public BtnMark btnMark;

    public TweenScale btnScale;

    public GameObject displayOn;

    public GameObject displayOff;

    /// <summary>
    /// This is only the default shown on enable, and nothing in this class ever changes it.
    /// </summary>
    private bool isOn = true;

    private void OnEnable()
    {
        // Resets the visuals first. For Music and SoundEffect the switch below then overwrites
        // this with AudioManager's current value, so the icon matches a setting changed while this
        // object was disabled.
        DisplayIsOn(isOn);

        switch(btnMark)
        {
            case BtnMark.Music:
                DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsMusicOn());
                break;
            case BtnMark.SoundEffect:
                DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsSoundEffectOn());
                break;
        }
    }

    /// <summary>
    /// Pressing plays the scale tween forward and releasing plays it in reverse, so the button
    /// stays scaled while held. With no tween assigned, nothing happens.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (btnScale == null)
        {
            return;
        }
        if (isPress)
        {
            btnScale.PlayForward();
        }
        else
        {
            btnScale.PlayReverse();
        }
    }

    void OnClick()
    {
        switch (btnMark)
        {
            case BtnMark.Menu:
                ClickBtnMenu();
                break;
            case BtnMark.Continue:
                ClickBtnContinue();
                break;
            case BtnMark.Sound:
                ClickBtnSound();
                break;
            case BtnMark.Yes:
                ClickBtnYes();
                break;
            case BtnMark.No:
                ClickBtnNo();
                break;
            case BtnMark.Music:
                ClickBtnMusic();
                break;
            case BtnMark.SoundEffect:
                ClickBtnSoundEffect();
                break;
            case BtnMark.Back:
                ClickBtnBack();
                break;
        }
    }

    private void ClickBtnMenu()
    {
        MarsSingelton<UIManager>.Instance.OpenChildMenuComfirm();
    }
    private void ClickBtnContinue()
    {
        
    }
    private void ClickBtnSound()
    {
        MarsSingelton<UIManager>.Instance.OpenChildMenuSound();
    }
    /// <summary>
    /// Yes confirms leaving from the pause menu, and No returns to the pause submenu.
    /// </summary>
    private void ClickBtnYes()
    {
        MarsSingelton<GameManager>.Instance.ChangeGameState();
        MarsSingelton<GameManager>.Instance.EndGame();
    }
    private void ClickBtnNo()
    {
        MarsSingelton<UIManager>.Instance.OpenChildMenuPause();
    }
    private void ClickBtnMusic()
    {
        // Toggles first and then reads the setting back, so the icon shows the state after the
        // switch.
        MarsSingelton<AudioManager>.Instance.SwitchMusic();
        DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsMusicOn());
    }
    private void ClickBtnSoundEffect()
    {
        MarsSingelton<AudioManager>.Instance.SwitchSfx();
        DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsSoundEffectOn());
    }
    private void ClickBtnBack()
    {
        MarsSingelton<UIManager>.Instance.OpenChildMenuPause();
    }

    /// <summary>
    /// If either display object is unassigned, neither one is changed.
    /// </summary>
    void DisplayIsOn(bool isOn)
    {
        if (displayOn != null & displayOff != null)
        {
            displayOff.SetActive(!isOn);
            displayOn.SetActive(isOn);
        }
    }

}
