// Stand-in for Steamworks.NET's Steamworks.SteamAPI: starts at once, no Steam client; RunCallbacks delivers the queued callbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static readonly Queue<Action> pending = new Queue<Action>();

        internal static bool Initialized { get; private set; }

        /// <summary>
        /// Always true, while Steamworks.NET fails when no Steam client is running.
        /// </summary>
        public static bool Init()
        {
            Initialized = true;
            return true;
        }

        public static void RunCallbacks()
        {
            for (int count = pending.Count; count > 0; count--)
            {
                pending.Dequeue()();
            }
        }

        internal static void Post<T>(T callback)
        {
            pending.Enqueue(() => Callback<T>.Dispatch(callback));
        }
    }
}
