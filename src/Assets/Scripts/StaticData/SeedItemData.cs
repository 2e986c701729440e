/*
 * Serializable item data subtype that adds no fields to ItemData.
 */
using System;
using UnityEngine;

[Serializable]
public class SeedItemData : ItemData {
}
