using UnityEngine;

/// <summary>
/// Data handling values that only are alive when playing a match session. I.e only for a singular running game.
/// 
/// This could be merged with GameSettings ,but to keep hierarchy logic with the classes in game.
/// 
/// Can add static fields to persist data between screens
/// </summary>
public class ClientSessionData : SingletonMonoBehaviour<ClientSessionData> {
    /// <summary>
    /// Amount of times someone in the current session has odl something in the store
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public int StoreCredits;
    /// <summary>
    /// Did the player claim the land they have won in this attempt (otherwise they will get it)
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public bool ClaimedLand;
}
