/*
 * Startup step that plays the alpha tween forward after the inherited delay, and signals
 * completion at once when isDontWait is set.
 */
using UnityEngine;

public class CAlphaByStart : CStartInterface
{
    public bool isDontWait;
    public TweenAlpha tweenAloha;

    public override void Play()
    {
        OnPlay += StartPlay;
        base.Play();
    }

    void StartPlay()
    {
        tweenAloha.PlayForward();
        if (isDontWait)
        {
            End();
        }
    }

    public void End() 
    {
        if (OnEnd!=null)
        {
            OnEnd();
        }
    }
}
