/*
 * Static utilities usable from server or client code: logging, isometric grid-to-world conversion,
 * index range tests and a null test for data objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Static methods, helpers maybe, can be used inside server or client
    /// </summary>
    public static class GameServerHelpers
    {
        public static void Log(string text)
        {
            Debug.Log(text);
        }
        /// <summary>
        /// Grid y is negated, and the diamond projection uses half as much vertical as horizontal
        /// spacing. Each gridX step moves (+0.92,+0.46) and each gridY step moves (+0.92,-0.46).
        /// For example, cell (2,1) gives x=2, y=-1, so the result is (2.76,0.46).
        /// </summary>
        public static Vector2 GetGridCellWorldCoordinates(int gridX, int gridY)
        {
            float x = (float)gridX;
            float y = (float)-gridY;
            float posX = (x - y) * 0.92f;
            float posY = (x + y) * 0.46f;
            return (new Vector2(posX, posY));
        }
        /// <summary>
        /// Returns true when index is negative or at least Count, that is, when it lies outside the
        /// list; false means it is a valid index.
        /// </summary>
        public static bool IsWithinBounds(int index, IList array)
        {
            if (index < 0)
            {
                return true; //negative index
            }
            if (index >= array.Count)
            {
                return true;
            }
            return false;
        }
        public static bool IsWithinBounds(int index, System.Array array)
        {
            if (index < 0)
            {
                return true; //negative index
            }
            if (index >= array.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception thrown while reading UniqueAssetId is treated as null, such as a
        /// NullReferenceException for a null data. A read that succeeds returns false.
        /// </summary>
        public static bool IsMonobehaviourDataClassNull(WorldObjectData data)
        {
            try
            {
                var x = data.UniqueAssetId;
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
