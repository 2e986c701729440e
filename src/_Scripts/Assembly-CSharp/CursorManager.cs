/*
 * Sets the system mouse cursor from one of two serialized texture-and-hotspot pairs, picked by an
 * enum; an id with no matching case leaves the cursor unchanged.
 */
using UnityEngine;

public class CursorManager : SingletonMonoBehaviour<CursorManager> {
    [System.Serializable]
    public struct CursorTextureData {
        public Texture2D Texture;
        /// <summary>
        /// Offset from the texture's top-left corner that acts as the cursor's click point.
        /// </summary>
        public Vector2 Hotspot;
    }

    public enum CursorId {
        Pointer = 0,
        Target
    }

    public CursorTextureData PointerCursor;
    public CursorTextureData TargetCursor;

    protected override void Awake () {
        base.Awake ();

        // We want to initalize with the regular pointer as the cursor image
        SetCursor (CursorId.Pointer);
    }

    public void SetCursor (CursorId id) {
        switch (id) {
            case CursorId.Pointer:
                Cursor.SetCursor (PointerCursor.Texture, PointerCursor.Hotspot, CursorMode.Auto);
                break;
            case CursorId.Target:
                Cursor.SetCursor (TargetCursor.Texture, TargetCursor.Hotspot, CursorMode.Auto);
                break;
        }
    }
}
