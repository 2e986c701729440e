/*
 * Serializable item type that adds nothing to Item.
 */
using System;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class PotionItem : Item
    {
    }
}
