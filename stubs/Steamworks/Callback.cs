// Stand-in for Steamworks.NET's Steamworks.Callback<T>: a handler for the callbacks of type T that SteamAPI.RunCallbacks delivers.
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> registered = new List<Callback<T>>();

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            registered.Add(callback);
            return callback;
        }

        internal static void Dispatch(T param)
        {
            foreach (Callback<T> callback in registered.ToArray())
            {
                // A handler whose script has been destroyed is dropped, not called.
                if (callback.func.Target is UnityEngine.Object owner && owner == null)
                {
                    registered.Remove(callback);
                    continue;
                }
                callback.func(param);
            }
        }
    }
}
