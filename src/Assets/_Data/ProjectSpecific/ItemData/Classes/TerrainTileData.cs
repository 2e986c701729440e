using UnityEngine;
using AlsaRa.Shared.EntityDefinitions;

public class TerrainTileData : WorldObjectData {

}
