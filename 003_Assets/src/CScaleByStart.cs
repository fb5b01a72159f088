/*
 * Startup step that scales in after the inherited delay. When type is 1, it first plays the bottle
 * sound, loading it only if no clip is assigned, so an assigned clip takes precedence.
 */
using UnityEngine;

public class CScaleByStart : CStartInterface
{
    public TweenScale scaleTween;

    public AudioClip sound;
    /// <summary>
    /// 1:播放瓶子声音
    /// </summary>
    public int type;

    public override void Play()
    {
        OnPlay += StartPlay;
        base.Play();
    }
    
    void StartPlay()
    {
        if (type == 1)
        {
            if (sound==null)
            {
                sound = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_Bottle");
            }
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound);
        }
        scaleTween.PlayForward();
    }

    public void End()
    {
        if (OnEnd!=null)
        {
            OnEnd();
        }
    }
}
