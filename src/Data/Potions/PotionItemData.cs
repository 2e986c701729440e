/*
 * Item data subtype for potions that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class PotionItemData : ItemData
{
}
