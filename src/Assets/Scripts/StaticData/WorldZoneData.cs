/*
 * ScriptableObject describing a world zone. It holds a stored asset id, name id and display name,
 * plus flags for permanent, instanced and unused zones.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldZoneData : ScriptableObject, IAbstractStorageDataClass {
    [AbstractStorageField]
    public AssetId UniqueAssetId;

    [AbstractStorageField]
    public string NameId;

    [AbstractStorageField]
    public string DisplayName;

    [AbstractStorageField]
    public bool IsPermanent;

    [AbstractStorageField]
    public bool IsInstance;

    [AbstractStorageField]
    public bool NotUsed;

}
