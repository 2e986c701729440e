using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class UIEditorLibraryControl : MonoBehaviour
{
    public string DisplayName = "New Control";
}
