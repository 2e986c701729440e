using UnityEngine;

/// <summary>
/// Asset type with no fields; only its identity as an asset is used.
/// </summary>
public class FactionData : ScriptableObject
{
}
