using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
public class UIEditorSceneSettings : MonoBehaviour
{
    public Camera BackgroundCamera;
    public Color BackgroundColor = new Color(0.25f, 0.25f, 0.25f, 1f);
    public BackgroundRenderId BackgroundRender = BackgroundRenderId.Color;
}
