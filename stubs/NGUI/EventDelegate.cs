// Stand-in for the UI plug-in's EventDelegate: a callback kept in a list (a tween's onFinished), run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute()
    {
        if (callback != null) callback();
    }

    /// <summary>Runs the list in order; a callback may change the list, and runs no further than its new length.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; list != null && i < list.Count; i++) list[i].Execute();
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback call)
    {
        foreach (EventDelegate d in list) if (d.callback == call) return;
        list.Add(new EventDelegate(call));
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (del != null && !list.Contains(del)) list.Add(del);
    }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        Add(list, call);
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        Add(list, del);
    }
}
