/*
 * MonoBehaviour base for placed object instances; it stores an X/Y position, a client-server id
 * and the prefab asset id to load.
 */
using UnityEngine;

public class WorldObjectInstanceData : MonoBehaviour, IAbstractStorageDataClass
{
  [AbstractStorageField]
  public float PositionX;
  [AbstractStorageField]
  public float PositionY;

  [AbstractStorageField]
  public ClientServerUniqueId Identifier;

  [AbstractStorageField]
  public AssetId PrefabAssetIdToLoad;
}
