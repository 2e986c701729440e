/*
 * An item carrying a CreatureAttributes value named AttributesToAdd.
 */
using System;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class EquipableItem : Item
    {
        public CreatureAttributes AttributesToAdd;
    }
}
