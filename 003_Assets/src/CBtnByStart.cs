/*
 * Startup button step: Play schedules activation through the base delay, plays the button-out
 * sound right away, then ends at once, switching the Animator to btnIdle before notifying OnEnd
 * listeners.
 */
using UnityEngine;

public class CBtnByStart : CStartInterface
{
    public string btnIdle;
    public TweenScale tweenScale;

    public override void Play()
    {
        OnPlay += StartPlay;
        base.Play();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_BtnOut"));
        End();
    }

    void StartPlay()
    {
        gameObject.SetActive(true);
    }

    public void End()
    {
        this.GetInterfaceComponent<Animator>().Play(btnIdle);
        if (OnEnd != null)
        {
            OnEnd();
        }
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
