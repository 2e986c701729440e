/*
 * Base item: exposes its data as ItemData, plus a use check, a state and a stack quantity.
 */
using System;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class Item : ScriptedWorldObject
    {
        /// <summary>
        /// Explicit cast, so a DataRef of any other type throws InvalidCastException.
        /// </summary>
        public ItemData ItemDataRef
        {
            get
            {
                return (ItemData)DataRef;
            }
        }
        /// <summary>
        /// The default allows every use and leaves msgError untouched.
        /// </summary>
        public virtual bool CanUse(Creature creatureRef, ref ReportToClientMessage_Data.MessageId msgError)
        {
            return true;
        }
        public ItemStateId State;
        public int Quantity = 1;
    }
}
