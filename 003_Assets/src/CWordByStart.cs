/*
 * Start-screen step that shows a scaling word when its play event fires. On End it signals OnEnd
 * and plays an end sound, which Play chooses by type 0 or 1.
 */
using UnityEngine;

public class CWordByStart : CStartInterface
{
    public bool isDontWait;
    public TweenScale tweenScale;
    public int type;
    private AudioClip sound;

    public override void Play()
    {
        OnPlay += this.StartPlay;
        base.Play();
        if (type == 0)
        {
            sound = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_CrazyEnd");
        }
        else if (type == 1)
        {
            sound = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_DoctorEnd");
        }

    }

    private void StartPlay()
    {
        gameObject.SetActive(true);
        tweenScale.PlayForward();
        if (isDontWait)
        {
            // With isDontWait the step finishes as soon as it appears.
            End();
        }
    }

    public void End()
    {
        if (OnEnd != null)
            OnEnd();
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound);
    }
}
