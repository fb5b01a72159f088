/*
 * Base for delayed startup steps: Play schedules PlayAnim after delay seconds, which fires OnPlay.
 * Subclasses subscribe before calling base.Play and raise OnEnd themselves.
 */
using UnityEngine;

public class CStartInterface : MarsBehaviour
{
    public int startInID;

    public delegate void PlayDelegate();
    public PlayDelegate OnPlay;

    public delegate void EndDelegate();
    public EndDelegate OnEnd;

    public float delay;

    public virtual void Play() 
    {
        C_Invoke(PlayAnim, delay);
    }

    public void PlayAnim()
    {
        if (OnPlay!=null)
        {
            OnPlay();
        }
    }
}
