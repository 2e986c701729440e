/*
 * World object data subtype with no members of its own.
 */
using UnityEngine;

public class TerrainBlockData : WorldObjectData {

}
