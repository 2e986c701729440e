using UnityEngine;
using AlsaRa.Shared.EntityDefinitions;

public class TerrainBlockData : WorldObjectData {

}
