/*
 * Startup step that plays the buildPos position tween forward after the inherited delay; End only
 * forwards to OnEnd listeners.
 */
using UnityEngine;

public class CPositionByStart : CStartInterface
{
    public TweenPosition buildPos;

    public override void Play()
    {
        OnPlay += StartPlay;
        base.Play();
    }

    void StartPlay()
    {
        buildPos.PlayForward();
    }

    public void End()
    {
        if (OnEnd!=null)
        {
            OnEnd();
        }
    }
}
