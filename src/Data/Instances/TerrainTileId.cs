/// <summary>
/// Water terrain tiles: the middle piece, outer edges and corners, and inside corners.
/// </summary>
public enum TerrainTileId
{
  Water_Middle,
  Water_TopLeft,
  Water_TopCorner,
  Water_TopRight,
  Water_RightCorner,
  Water_BottomRight,
  Water_BottomCorner,
  Water_BottomLeft,
  Water_LeftCorner,
  Water_InsideCornerBottom,
  Water_InsideCornerLeft,
  Water_InsideCornerTop,
  Water_InsideCornerRight
}
