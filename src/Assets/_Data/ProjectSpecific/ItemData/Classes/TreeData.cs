using UnityEngine;
using AI.Components;

[System.Serializable]
public class TreeData : ResourceProviderData {
    
}
