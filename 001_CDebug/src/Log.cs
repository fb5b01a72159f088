/*
 * Forwards messages to Unity's Debug.Log only while the shared static isEnable flag is true.
 */
using UnityEngine;

namespace CDebug
{
    public class Log
    {
        public static bool isEnable = true;
        public static void Message(object message)
        {
            if (isEnable) Debug.Log(message);
        }
    }
}
