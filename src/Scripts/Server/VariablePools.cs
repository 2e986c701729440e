/*
 * Recycles List instances so code can borrow one and hand it back. Get pops the most recently
 * freed list, or creates one when none are free, and tracks it as used. Release clears a list and
 * returns it to the free set, so a list is empty again when it comes back from Get. Initialize
 * pre-fills 30 empty lists; without it, every list starts out as a fresh allocation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    public static class VariablePools
    {
        public const int MaxPoolItems = 30;
        public static VariablePool<int> IntPool = new VariablePool<int>();
        public static VariablePool<float> FloatPool = new VariablePool<float>();
        public static VariablePool<GameObject> GameObjectPool = new VariablePool<GameObject>();
        public static VariablePool<byte> BytePool = new VariablePool<byte>();
        public static VariablePool<Creature> CreaturePool = new VariablePool<Creature>();

        public class VariablePool<T>
        {
            private List<List<T>> Free = new List<List<T>>();
            private List<List<T>> Used = new List<List<T>>();
            public const int MaxPoolItems = 30;

            public void Initialize()
            {
                for (var i = 0; i < MaxPoolItems; ++i)
                {
                    Free.Add(new List<T>());
                }
            }

            public List<T> Get()
            {
                if (Free.Count > 0)
                {
                    var list = Free[Free.Count - 1];
                    Used.Add(list);
                    Free.RemoveAt(Free.Count - 1);
                    return list;
                }

                Used.Add(new List<T>());
                return Used[Used.Count - 1];
            }

            public void Release(List<T> list)
            {
                list.Clear();
                // Removing from Used compares references, so only the exact list instance that was
                // handed out is matched.
                Used.Remove(list);
                Free.Add(list);
            }
        }
    }
}
