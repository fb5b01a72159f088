// Replacement for the fluid plug-in's common library (BrireTix.Common): its thread helper, written from its callers.
using System;
using System.Threading;
using UnityEngine;

namespace BrireTix.Common.Threading
{
    public static class ThreadUtility
    {
        /// <summary>Runs the action on a new background thread; an exception in it is logged, as the loop does.</summary>
        public static void CreateThread(Action action)
        {
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
