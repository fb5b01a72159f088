/*
 * Startup step for a logo circle: Play schedules the scale and rotation tweens through the base
 * delay and plays the logo-in sound immediately. With isDontWait set, completion is signalled as
 * soon as the tweens start.
 */
using UnityEngine;

public class CCircleByStart : CStartInterface
{
    public bool isDontWait;
    public TweenScale tweenScale;
    public TweenRotation tweenRot;

    public AudioClip sound;

    public override void Play()
    {
        OnPlay += StartPlay;
        base.Play();
        sound = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_LogoIn");
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound);
    }

    void StartPlay()
    {
        tweenScale.PlayForward();
        tweenRot.PlayForward();
        if (isDontWait)
        {
            End();
        }
    }

    public void End()
    {
        if (OnEnd != null)
        {
            OnEnd();
        }
    }
}
