/*
 * Startup step that activates the object and plays enterAnim once the inherited delay elapses;
 * Play calls End straight after scheduling that start.
 */
using UnityEngine;

public class CBatByStart : CStartInterface
{
    public string enterAnim;

    public string idleAinm;

    Animator myAnim;

    bool isEnd;

    public override void Play()
    {
        isEnd = false;
        myAnim = this.GetInterfaceComponent<Animator>();
        OnPlay += StartPlay;
        base.Play();
        End();
    }

    void StartPlay()
    {
        gameObject.SetActive(true);
        myAnim.Play(enterAnim);
    }

    void Update()
    {
    }
    
    public void End()
    {
        if (OnEnd!=null)
        {
            OnEnd();
        }
    }
}
