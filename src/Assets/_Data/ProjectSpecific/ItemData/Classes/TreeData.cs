/*
 * Serializable resource provider data subtype with no added members.
 */
using UnityEngine;

[System.Serializable]
public class TreeData : ResourceProviderData {
    
}
