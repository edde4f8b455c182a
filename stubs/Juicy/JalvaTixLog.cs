/*
 * Stands in for the publisher SDK's log helper: JalvaTix's log lines go to the engine's console.
 */
using UnityEngine;

namespace Juicy
{
    public static class JalvaTixLog
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }
    }
}
