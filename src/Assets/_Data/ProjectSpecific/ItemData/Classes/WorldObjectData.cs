/*
 * Unity component base for world object definitions. It stores a display name, prefab name and
 * path, description, availability flag and asset id, and adds a localized name and description
 * that are not marked for storage.
 */
using UnityEngine;

public class WorldObjectData : MonoBehaviour, IAbstractStorageDataClass {
    [AbstractStorageField]
    public string DisplayName = "Nameless";

    [AbstractStorageField]
    public string PrefabName;

    [AbstractStorageField]
    public string PrefabPath;
    [TextArea(3, 10)]
    [AbstractStorageField]
    public string BasicDescription;

    public LocalizedPropertyString LocalizedDisplayName;
    public LocalizedPropertyString LocalizedDescription;

    [AbstractStorageField]
    public bool IsNoLongerAvailableInTheGame;

    [AbstractStorageField]
    public AssetId UniqueAssetId;

    /// <summary>
    /// The base returns null, so a subclass must override this to supply an icon.
    /// </summary>
    public virtual Texture2D GetIcon()
    {
        return null;
    }
}
