/*
 * Builds a test lake of tile GameObjects as children of this object, driven from the inspector's
 * context menu. Expand and Random Water change the set of water-middle tiles and then call
 * RebuildNeighbors, which fills gaps between middles and then places inside corners, outer corners
 * and straight edges. Each of those phases only fills cells that are still empty. TileObjects is
 * the only record of which tile sits on which grid cell, and AddWaterOn keeps it to one tile per
 * cell by replacing any occupant. Clear only removes everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestWaterLake : MonoBehaviour
{
    /// <summary>
    /// Prefab slots, one per tile shape, read only by GetPrefabForTerrainId. If a slot is left
    /// empty, Instantiate in AddWaterOn throws as soon as that shape is needed.
    /// </summary>
    public GameObject Middle;
    public GameObject TopLeft;
    public GameObject TopCorner;
    public GameObject TopRight;
    public GameObject RightCorner;
    public GameObject BottomRight;
    public GameObject BottomCorner;
    public GameObject BottomLeft;
    public GameObject LeftCorner;
    public GameObject InsideCornerBottom;
    public GameObject InsideCornerLeft;
    public GameObject InsideCornerTop;
    public GameObject InsideCornerRight;

    /// <summary>
    /// Every tile this script has placed, in placement order. Lookups scan this list rather than
    /// the children, and ExpandWater grows from its last entry.
    /// </summary>
    List<GameObject> TileObjects = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns null for any TerrainTileId without a case here, and AddWaterOn passes that straight
    /// to Instantiate, which throws on null.
    /// </summary>
    GameObject GetPrefabForTerrainId(TerrainTileId id)
    {
        switch (id)
        {
            case TerrainTileId.Water_Middle:
                return Middle;
            case TerrainTileId.Water_BottomCorner:
                return BottomCorner;
            case TerrainTileId.Water_BottomLeft:
                return BottomLeft;
            case TerrainTileId.Water_BottomRight:
                return BottomRight;

            case TerrainTileId.Water_InsideCornerBottom:
                return InsideCornerBottom;
            case TerrainTileId.Water_InsideCornerLeft:
                return InsideCornerLeft;
            case TerrainTileId.Water_InsideCornerRight:
                return InsideCornerRight;
            case TerrainTileId.Water_InsideCornerTop:
                return InsideCornerTop;

            case TerrainTileId.Water_LeftCorner:
                return LeftCorner;
            case TerrainTileId.Water_RightCorner:
                return RightCorner;
            case TerrainTileId.Water_TopCorner:
                return TopCorner;
            case TerrainTileId.Water_TopLeft:
                return TopLeft;
            case TerrainTileId.Water_TopRight:
                return TopRight;
        }

        return null;
    }

    [ContextMenu("Clear")]
    public void ClearWater()
    {
        // The list is reset before destroying, so no entry is left pointing at a destroyed object.
        TileObjects = new List<GameObject>();
        // a--,a++ leaves a at 0, so each pass destroys child 0. DestroyImmediate detaches it at
        // once, so childCount drops and the loop stops when none remain; for example, 3 children
        // take 3 passes. Every child is removed, not only those in TileObjects.
        for(var a = 0; a < transform.childCount;a--,a++)
        {
            DestroyImmediate(transform.GetChild(a).gameObject);
        }
    }

    [ContextMenu("Expand")]
    public void ExpandWater()
    {
        // Create a random tile to add to our spread
        var randomtileSpreadDirections = new GridCell[] {
            new GridCell(1,0),
            new GridCell(-1,0),
            new GridCell(0,1),
            new GridCell(0,-1)
        };

        // Random.Range with ints excludes the upper bound, so this yields 0 to 3, one of the four
        // orthogonal steps.
        var randomDir = UnityEngine.Random.Range(0, randomtileSpreadDirections.Length);

        if (TileObjects.Count == 0)
        {
            // First object in the world is created
            AddWaterOn(0, 0, TerrainTileId.Water_Middle);
        }
        else
        {
            // Expand a tile of water
            var expandGridPos = TileObjects[TileObjects.Count - 1].GetComponent<TerrainBlockInstanceData>().GridPosition;

            // Grows from the most recently added tile. After an earlier RebuildNeighbors that tile
            // can be an edge or corner rather than a middle. Nothing is added if the chosen
            // neighbour cell already holds any tile.
            AddWaterOnIfNoWaterTileExists(expandGridPos.X + randomtileSpreadDirections[randomDir].X, expandGridPos.Y + randomtileSpreadDirections[randomDir].Y, TerrainTileId.Water_Middle);
        }

        // Edges and corners are only derived here, so without this the new middle would have no
        // shoreline.
        RebuildNeighbors();
    }

    [ContextMenu("Random Water")]
    public void CreateRandomWaterLakes()
    {
        // First clear the perhaps existing water
        for (var a = 0; a < transform.childCount; a--, a++)
        {
            // Same destroy-child-0 loop as ClearWater. TileObjects is reset right after, which
            // drops the entries for the destroyed tiles.
            DestroyImmediate(transform.GetChild(a).gameObject);
        }

        TileObjects = new List<GameObject>();
        // Seeds the origin, so the lake always holds a middle at (0,0).
        AddWaterOnIfNoWaterTileExists(0, 0, TerrainTileId.Water_Middle);

        // Create water randoms
        {
            // Limit the total amount of water blocks
            var numBlocksLeft = UnityEngine.Random.Range(20, 30);
            // Random.Range(20, 30) gives 20 to 29 attempts. A cell that already holds water is
            // skipped, so fewer tiles may be added.
            for (var a = 0; a < numBlocksLeft; a++)
            {
                // Get random position on which we want to add water
                var randomWaterGridX = UnityEngine.Random.Range(0, 18);
                // Both coordinates span 0 to 17, and this second value becomes the GridCell Y.
                var randomWaterGridZ = UnityEngine.Random.Range(0, 18);
                AddWaterOnIfNoWaterTileExists(randomWaterGridX, randomWaterGridZ, TerrainTileId.Water_Middle);
            }
        }

        // Build neighbors for water tiles
        RebuildNeighbors();
    }

    public void AddWaterOnIfNoWaterTileExists(int x, int y, TerrainTileId id)
    {
        // Any tile counts as occupied here, so an edge or corner tile also blocks a new middle.
        if (GetTerrainTileAt(x, y) == null)
            AddWaterOn(x, y, id);
    }

    public void AddWaterOn(int x, int y, TerrainTileId id)
    {
        // Replaces whatever tile is on the cell. The old tile is removed from TileObjects before
        // it is destroyed, so the one-tile-per-cell rule holds and no destroyed object stays
        // listed.
        var existing = GetTerrainTileAt(x, y);
        if (existing != null)
        {
            TileObjects.Remove(existing.gameObject);
            DestroyImmediate(existing.gameObject);
        }
        // id only picks the prefab. The TileId later read from this tile is whatever the prefab's
        // TerrainBlockInstanceData holds, because it is never assigned here.
        var newObj = Instantiate(GetPrefabForTerrainId(id));
        newObj.transform.SetParent(transform);
        newObj.transform.position = GridCell.GetRenderCoordinatesFromGridCell(new GridCell(x, y));
        TileObjects.Add(newObj);
        // GetTerrainTileAt matches tiles by this field, so this line is what places the tile on
        // the grid for every later lookup.
        newObj.GetComponent<TerrainBlockInstanceData>().GridPosition = new GridCell(x, y);
    }



    /// <summary>
    /// Returns a fresh snapshot, so tiles added after the call are not in it.
    /// </summary>
    List<TerrainBlockInstanceData> GetAllMiddleWaterTiles()
    {
        var list = new List<TerrainBlockInstanceData>();
        for (var a = 0; a < TileObjects.Count; a++)
        {
            var terrain = TileObjects[a].GetComponent<TerrainBlockInstanceData>();
            if (terrain.TileId == TerrainTileId.Water_Middle)
            {
                list.Add(terrain);
            }
        }

        return list;
    }

    /// <summary>
    /// Runs four phases, and each later phase only fills cells that are still empty, so earlier
    /// phases take priority. Example with a single middle at (0,0): phases 1 and 2 add nothing.
    /// Phase 3 puts corners at (-1,-1), (1,1), (1,-1) and (-1,1), and phase 4 fills (-1,0), (1,0),
    /// (0,-1) and (0,1) with edges, giving a 3 by 3 block.
    /// </summary>
    public void RebuildNeighbors()
    {
        List<TerrainBlockInstanceData> allWaters = null;
        var needsMoreBlocks = true;

        // Phase 1 repeats until a pass adds nothing. It always ends, because each added middle
        // lies between two existing middles, inside their bounding box. The middle count therefore
        // rises with every addition but cannot outgrow that box.
        while (needsMoreBlocks)
        {
            needsMoreBlocks = false;
            // A new snapshot is taken per pass, so middles added during a pass are only checked on
            // the next one. Targets are never middles, so AddWaterOn never destroys a snapshot
            // entry and only overwrites edge tiles.
            allWaters = GetAllMiddleWaterTiles();
            for (var a = 0; a < allWaters.Count; a++)
            {
                // Example: middles at (0,0) and (2,0) produce a middle at (1,0), and the next pass
                // then finds nothing. The checks below close gaps across a one-cell diagonal
                // offset in the same way.
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X + 2, allWaters[a].GridPosition.Y) && !HasPureWaterTileAt(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y))
                {
                    AddWaterOn(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 2) && !HasPureWaterTileAt(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1))
                {
                    AddWaterOn(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y + 2) && !HasPureWaterTileAt(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1))
                {
                    AddWaterOn(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X - 1, allWaters[a].GridPosition.Y + 2) && !HasPureWaterTileAt(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1))
                {
                    AddWaterOn(allWaters[a].GridPosition.X, allWaters[a].GridPosition.Y + 1, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X + 2, allWaters[a].GridPosition.Y + 1) && !HasPureWaterTileAt(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y))
                {
                    AddWaterOn(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X + 2, allWaters[a].GridPosition.Y - 1) && !HasPureWaterTileAt(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y))
                {
                    AddWaterOn(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X - 2, allWaters[a].GridPosition.Y + 2) && !HasPureWaterTileAt(allWaters[a].GridPosition.X - 1, allWaters[a].GridPosition.Y + 1))
                {
                    AddWaterOn(allWaters[a].GridPosition.X - 1, allWaters[a].GridPosition.Y + 1, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
                if (HasPureWaterTileAt(allWaters[a].GridPosition.X + 2, allWaters[a].GridPosition.Y - 2) && !HasPureWaterTileAt(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y - 1))
                {
                    AddWaterOn(allWaters[a].GridPosition.X + 1, allWaters[a].GridPosition.Y - 1, TerrainTileId.Water_Middle);
                    needsMoreBlocks = true;
                }
            }
        }
            

        // Taken once after phase 1 and reused by phases 2 to 4, so tiles those phases add are
        // never scanned as middles.
        allWaters = GetAllMiddleWaterTiles();
        // Build all inside corners that are missing
        for (var a = 0; a < allWaters.Count; a++)
        {
            // Phase 2 handles middles that touch only diagonally, which phase 1 leaves unjoined.
            var middleX = allWaters[a].GridPosition.X;
            var middleY = allWaters[a].GridPosition.Y;

            // Check offcenter top-left for inside corner at left
            if (HasPureWaterTileAt(middleX - 1, middleY + 1) && !HasAnyWaterTileAt(middleX - 1, middleY) && !HasPureWaterTileAt(middleX - 1, middleY - 1) && !HasPureWaterTileAt(middleX - 2, middleY))
            {
                // Fills one of the two cells between a middle and its diagonal neighbour, but only
                // when the cells around that spot hold no middle. Since each check needs the spot
                // empty, the first check to claim a cell wins.
                AddWaterOn(middleX - 1, middleY, TerrainTileId.Water_InsideCornerLeft);
            }
            // Check offcenter right-bottom for inside corner at right
            if (HasPureWaterTileAt(middleX - 1, middleY + 1) && !HasAnyWaterTileAt(middleX, middleY + 1) && !HasPureWaterTileAt(middleX + 1, middleY + 1) && !HasPureWaterTileAt(middleX, middleY + 2))
            {
                // Same diagonal as the previous check, but this fills the other cell between the
                // pair; both can be placed for one pair.
                AddWaterOn(middleX, middleY + 1, TerrainTileId.Water_InsideCornerRight);
            }
            // Check offcenter top-right for inside corner at top
            if (HasPureWaterTileAt(middleX + 1, middleY + 1) && !HasAnyWaterTileAt(middleX + 1, middleY) && !HasPureWaterTileAt(middleX + 2, middleY) && !HasPureWaterTileAt(middleX + 1, middleY - 1))
            {
                AddWaterOn(middleX + 1, middleY, TerrainTileId.Water_InsideCornerTop);
            }
            // Check offcenter left-bottom for inside corner at bottom
            if (HasPureWaterTileAt(middleX + 1, middleY + 1) && !HasAnyWaterTileAt(middleX, middleY + 1) && !HasPureWaterTileAt(middleX, middleY + 2) && !HasPureWaterTileAt(middleX - 1, middleY + 1))
            {
                // (middleX, middleY+1) may already hold an InsideCornerRight from two checks up,
                // in which case this check is skipped.
                AddWaterOn(middleX, middleY + 1, TerrainTileId.Water_InsideCornerBottom);
            }
        }


        // Check for new corners
        for (var a = 0; a < allWaters.Count; a++)
        {
            // Phase 3 puts corners on a diagonal of a middle whose two flanking orthogonal cells
            // hold no middle. Inside corners from phase 2 count as non-middle here but still
            // occupy their own cell.
            var middleX = allWaters[a].GridPosition.X;
            var middleY = allWaters[a].GridPosition.Y;

            // Add all left corner blocks
            if (HasNonPureWaterOrEmptyTileAt(middleX - 1, middleY) && HasNonPureWaterOrEmptyTileAt(middleX, middleY - 1) && !HasAnyWaterTileAt(middleX - 1, middleY - 1))
            {
                // The diagonal cell must be fully empty, so a corner never replaces an inside
                // corner.
                AddWaterOn(middleX - 1, middleY - 1, TerrainTileId.Water_LeftCorner);
            }

            // Add all right corner blocks
            if (HasNonPureWaterOrEmptyTileAt(middleX + 1, middleY) && HasNonPureWaterOrEmptyTileAt(middleX, middleY + 1) && !HasAnyWaterTileAt(middleX + 1, middleY + 1))
            {
                AddWaterOn(middleX + 1, middleY + 1, TerrainTileId.Water_RightCorner);
            }

            // Add all top corner blocks
            if (HasNonPureWaterOrEmptyTileAt(middleX, middleY - 1) && HasNonPureWaterOrEmptyTileAt(middleX + 1, middleY) && !HasAnyWaterTileAt(middleX + 1, middleY - 1))
            {
                AddWaterOn(middleX + 1, middleY - 1, TerrainTileId.Water_TopCorner);
            }

            // Add all bottom corner blocks
            if (HasNonPureWaterOrEmptyTileAt(middleX, middleY + 1) && HasNonPureWaterOrEmptyTileAt(middleX - 1, middleY) && !HasAnyWaterTileAt(middleX - 1, middleY + 1))
            {
                AddWaterOn(middleX - 1, middleY + 1, TerrainTileId.Water_BottomCorner);
            }
        }

        // Add missing sides
        for (var a = 0; a < allWaters.Count; a++)
        {
            // Phase 4 runs last, so edges only fill cells that no corner or inside corner claimed.
            // After it, every orthogonal neighbour of a middle holds some tile.
            var middleX = allWaters[a].GridPosition.X;
            var middleY = allWaters[a].GridPosition.Y;
            
            // Handle all possible neighbors
            
            // left all clear
            if (!HasAnyWaterTileAt(middleX - 1, middleY))
            {
                AddWaterOn(middleX - 1, middleY, TerrainTileId.Water_BottomLeft);
            }
            // top all clear
            if (!HasAnyWaterTileAt(middleX + 1, middleY))
            {
                AddWaterOn(middleX + 1, middleY, TerrainTileId.Water_TopRight);
            }
            // right all clear
            if (!HasAnyWaterTileAt(middleX, middleY-1))
            {
                AddWaterOn(middleX, middleY-1, TerrainTileId.Water_TopLeft);
            }
            // bottom all clear
            if (!HasAnyWaterTileAt(middleX, middleY+1))
            {
                AddWaterOn(middleX, middleY+1, TerrainTileId.Water_BottomRight);
            }
        }
    }

    /// <summary>
    /// Exact negation of HasPureWaterTileAt: true for an empty cell and for any non-middle tile.
    /// </summary>
    public bool HasNonPureWaterOrEmptyTileAt(int x, int y)
    {
        var existingBlock = GetTerrainTileAt(x, y);
        if (existingBlock != null && existingBlock.TileId == TerrainTileId.Water_Middle)
            return false;
        return true;
    }

    public bool HasPureWaterTileAt(int x, int y)
    {
        var existingBlock = GetTerrainTileAt(x, y);
        if (existingBlock != null && existingBlock.TileId == TerrainTileId.Water_Middle)
            return true;
        return false;
    }

    /// <summary>
    /// True for any tile type, middle or edge.
    /// </summary>
    public bool HasAnyWaterTileAt(int x, int y)
    {
        if (GetTerrainTileAt(x, y) != null)
            return true;
        return false;
    }

    /// <summary>
    /// Linear scan of TileObjects with a GetComponent per entry, so each lookup is O(n).
    /// RebuildNeighbors makes several lookups per tile, so its cost grows roughly quadratically.
    /// Returns the first match, and AddWaterOn keeps at most one tile per cell.
    /// </summary>
    public TerrainBlockInstanceData GetTerrainTileAt(int x, int y)
    {
        for(var a = 0; a < TileObjects.Count;a++)
        {
            var terrain = TileObjects[a].GetComponent<TerrainBlockInstanceData>();
            if (terrain.GridPosition.X == x && terrain.GridPosition.Y == y)
                return terrain;
        }

        return null;
    }
}
