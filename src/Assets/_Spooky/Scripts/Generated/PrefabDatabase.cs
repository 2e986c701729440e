/*
 * An asset holding prefab records, each with a Resources path and an asset id, plus faction
 * relationship data. The three GetPrefab overloads scan the list linearly by numeric id, by
 * AssetId or by path. Each record loads its own prefab from Resources on demand.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------------------
// Prefab database
//---------------------------------------------------------------------------
[System.Serializable]
public class PrefabDatabase : ScriptableObject
{
    //-----------------------------------------------
    // World Prefab Data
    //-----------------------------------------------
    [System.Serializable]
    public class WorldPrefabData
    {
        public string AssetPath;
        public AssetId UniqueAssetId;
        public string PrefabName;

        public T LoadComponentFromGameObject<T>() where T : MonoBehaviour
        {
            // Resources.Load returns null for a path it cannot find, and GetComponent below then
            // throws. The component returned sits on the prefab asset itself, not on an instance.
            var prefab = Resources.Load<GameObject>(AssetPath);
            return prefab.GetComponent<T>();
        }

        public GameObject LoadGameObjectAndCreateInstance()
        {
            var prefab = Resources.Load<GameObject>(AssetPath);
            // Resolves to the static Object.Instantiate inherited by the enclosing
            // ScriptableObject.
            return Instantiate(prefab);
        }
    }

    public string ServerExportDirectory;
    public List<WorldPrefabData> Prefabs = new List<WorldPrefabData>();

    // Relationship data
    public FactionRelationshipData FactionsData;

    //---------------------------------------------------------
    // Handy debug functions to get prefab data
    //---------------------------------------------------------
    public WorldPrefabData GetPrefab(long uniqueAssetId)
    {
        for (var a = 0; a < Prefabs.Count; a++)
        {
            // The first match wins if ids repeat; null is returned when none match.
            if (Prefabs[a].UniqueAssetId.Id == uniqueAssetId)
                return Prefabs[a];
        }

        return null;
    }

    public WorldPrefabData GetPrefab(AssetId uniqueAssetId)
    {
        for (var a = 0; a < Prefabs.Count; a++)
        {
            // Compares whole AssetId values with their == operator, whereas the long overload
            // compares only the Id field.
            if (Prefabs[a].UniqueAssetId == uniqueAssetId)
                return Prefabs[a];
        }

        return null;
    }

    public WorldPrefabData GetPrefab(string prefabPath)
    {
        for (var a = 0; a < Prefabs.Count; a++)
        {
            // Exact, case-sensitive string match on AssetPath.
            if (Prefabs[a].AssetPath == prefabPath)
                return Prefabs[a];
        }

        return null;
    }
}
