/*
 * Stands in for the publisher SDK's Firebase start-up. Initialisation always succeeds, and, as with
 * the real one, the answer comes from a background thread, not the main thread.
 */
using System;
using System.Threading.Tasks;

namespace Juicy
{
    public static class FirebaseUtility
    {
        public static void InitialiseFirebase(Action<bool> callback)
        {
            Task.Run(() =>
            {
                callback(true);
            });
        }
    }
}
