/*
 * Integer grid coordinates; the static helper turns a cell into its world render position through
 * GameServerHelpers.
 */
using UnityEngine;

[System.Serializable]
public struct GridCell
{
  public int X;
  public int Y;

  public GridCell (int x, int y)
  {
    X = x;
    Y = y;
  }

  public static Vector3 GetRenderCoordinatesFromGridCell (GridCell cell)
  {
    return AlsaRa.Server.GameServerHelpers.GetGridCellWorldCoordinates (cell.X, cell.Y);
  }
}
