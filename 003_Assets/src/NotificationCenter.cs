/*
 * Stores an arbitrary state object for ISubject and raises Update to all subscribers on Notify.
 */
using System;

public class NotificationCenter : ISubject{

    public event EventHandler Update;

    public delegate void EventHandler();

    private object action;
 
    object ISubject.SubjuectState { get { return action; } set { action = value; } }

    public void Notify()
    {
        Update?.Invoke();
    }
}
