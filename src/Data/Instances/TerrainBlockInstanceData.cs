/*
 * World-object instance carrying a terrain tile id and its grid cell.
 */
using UnityEngine;

public class TerrainBlockInstanceData : WorldObjectInstanceData
{
  public TerrainTileId TileId;
  public GridCell GridPosition;
}
