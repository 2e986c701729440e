/*
 * World object data subtype adding no fields or methods.
 */
using UnityEngine;

public class TerrainTileData : WorldObjectData {

}
