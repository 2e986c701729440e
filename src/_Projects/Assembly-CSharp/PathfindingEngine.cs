/*
 * Turns the arena into a grid of square cells, marks cells that overlap any 2D collider under the
 * environment root as blocked, and finds A* paths over it with eight-way moves. ScanGraph must run
 * first: before it the grid has no cells, so every search yields no path and every position counts
 * as blocked. SearchAsync only queues a request; the next Update solves all queued requests and
 * sets IsPathComputed, and CompleteAsyncPathQuery then hands the waypoint list to the query. A
 * path runs from the exact start point through the centers of cells where direction changes to the
 * exact goal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    public class PathfindingEngine : SingletonMonoBehaviour<PathfindingEngine>
    {
        /// <summary>
        /// Side of one cell in world units; a 10 by 5 arena at 0.25 gives 40 by 20 cells. Cell
        /// lookups divide by the current value while Width and Height come from the last scan, so a
        /// change needs a new ScanGraph.
        /// </summary>
        public float CellSize = 0.25f;

        private class PendingSearch
        {
            public AStarSearchQuery Query;
            public Vector2 From;
            public Vector2 To;
        }

        private Vector2 GridOrigin;
        private int Width;
        private int Height;
        /// <summary>
        /// One flag per cell in row-major order: cell (x, y) is at x + y * Width.
        /// </summary>
        private bool[] Blocked;

        private List<PendingSearch> PendingSearches = new List<PendingSearch>();
        /// <summary>
        /// Results waiting for CompleteAsyncPathQuery; a null value means no path was found.
        /// </summary>
        private Dictionary<AStarSearchQuery, List<Vector3>> ComputedPaths = new Dictionary<AStarSearchQuery, List<Vector3>>();

        /// <summary>
        /// The first four offsets are straight moves and the last four diagonal; a move is diagonal
        /// exactly when both offsets are nonzero.
        /// </summary>
        private static readonly int[] NeighbourX = { 1, -1, 0, 0, 1, 1, -1, -1 };
        private static readonly int[] NeighbourY = { 0, 0, 1, -1, 1, -1, 1, -1 };
        private const float DiagonalCost = 1.41421356f;

        public void ScanGraph()
        {
            var zone = ZoneManager.Instance;
            Vector2[] corners =
            {
                zone.ArenaBounds_TopLeftCorner.transform.position,
                zone.ArenaBounds_TopRightCorner.transform.position,
                zone.ArenaBounds_BottomLeftCorner.transform.position,
                zone.ArenaBounds_BottomRightCorner.transform.position
            };
            // Takes the axis-aligned box around all four markers, so their order and any tilt do
            // not matter.
            Vector2 min = corners[0];
            Vector2 max = corners[0];
            for (int i = 1; i < corners.Length; i++)
            {
                min = new Vector2(Math.Min(min.x, corners[i].x), Math.Min(min.y, corners[i].y));
                max = new Vector2(Math.Max(max.x, corners[i].x), Math.Max(max.y, corners[i].y));
            }

            GridOrigin = min;
            // Ceiling keeps a partial strip at the far edge: 10.1 units at 0.25 gives 40.4,
            // rounded up to 41 cells.
            Width = (int)Math.Ceiling((max.x - min.x) / CellSize);
            Height = (int)Math.Ceiling((max.y - min.y) / CellSize);
            Blocked = new bool[Width * Height];

            var obstacles = new List<Bounds>();
            CollectObstacles(zone.EnviromentRoot.transform, obstacles);

            float halfCell = CellSize / 2f;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    Vector2 center = GetCellCenter(x, y);
                    for (int i = 0; i < obstacles.Count; i++)
                    {
                        // A cell is blocked when its whole square, not just its center, overlaps
                        // the obstacle box; strict comparisons leave a cell that only touches an
                        // edge free. Only x and y of the bounds are used.
                        if (center.x + halfCell > obstacles[i].min.x && center.x - halfCell < obstacles[i].max.x
                            && center.y + halfCell > obstacles[i].min.y && center.y - halfCell < obstacles[i].max.y)
                        {
                            Blocked[x + y * Width] = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the transform and all its descendants depth-first, adding the world-space bounds
        /// of the Collider2D returned for each, if any.
        /// </summary>
        private void CollectObstacles(Transform root, List<Bounds> obstacles)
        {
            var collider = root.GetComponent<Collider2D>();
            if (collider != null)
            {
                obstacles.Add(collider.bounds);
            }
            for (int i = 0; i < root.childCount; i++)
            {
                CollectObstacles(root.GetChild(i), obstacles);
            }
        }

        public bool IsPositionBlocked(Vector2 position)
        {
            int x = GetCellX(position);
            int y = GetCellY(position);
            if (!IsInsideGrid(x, y))
            {
                return true;
            }
            return Blocked[x + y * Width];
        }

        /// <summary>
        /// Returns at once with IsPathComputed false; the search runs in the next Update of this
        /// component.
        /// </summary>
        public AStarSearchQuery SearchAsync(Vector2 from, Vector2 to)
        {
            var query = new AStarSearchQuery();
            PendingSearches.Add(new PendingSearch { Query = query, From = from, To = to });
            return query;
        }

        /// <summary>
        /// Call only once IsPathComputed is true and only once per query: the entry is removed
        /// here, and the Dictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        public void CompleteAsyncPathQuery(AStarSearchQuery query)
        {
            List<Vector3> path = ComputedPaths[query];
            ComputedPaths.Remove(query);
            query.PathFound = path != null;
            query.VectorPath = path;
        }

        private void Update()
        {
            // Every queued search is solved in the same frame, so many requests at once make that
            // frame longer.
            for (int i = 0; i < PendingSearches.Count; i++)
            {
                var search = PendingSearches[i];
                ComputedPaths[search.Query] = FindPath(search.From, search.To);
                search.Query.IsPathComputed = true;
            }
            PendingSearches.Clear();
        }

        private List<Vector3> FindPath(Vector2 from, Vector2 to)
        {
            // The start is clamped into the grid and its blocked flag is never checked, so a start
            // point just outside the grid or inside an obstacle still searches; the goal is not
            // clamped and must be a free cell inside the grid.
            int startX = Math.Max(0, Math.Min(Width - 1, GetCellX(from)));
            int startY = Math.Max(0, Math.Min(Height - 1, GetCellY(from)));
            int goalX = GetCellX(to);
            int goalY = GetCellY(to);
            if (!IsInsideGrid(goalX, goalY) || Blocked[goalX + goalY * Width])
            {
                return null;
            }

            int start = startX + startY * Width;
            int goal = goalX + goalY * Width;

            var costFromStart = new float[Width * Height];
            var cameFrom = new int[Width * Height];
            var closed = new bool[Width * Height];
            var open = new List<int>();
            var estimatedTotal = new float[Width * Height];
            for (int i = 0; i < costFromStart.Length; i++)
            {
                // float.MaxValue marks a cell not reached yet; the check below relies on it to add
                // each cell to the open list only on first discovery.
                costFromStart[i] = float.MaxValue;
                cameFrom[i] = -1;
            }

            costFromStart[start] = 0;
            open.Add(start);
            estimatedTotal[start] = Heuristic(startX, startY, goalX, goalY);

            while (open.Count > 0)
            {
                // Linear scan for the open cell with the lowest estimated total; on ties the
                // earliest added wins.
                int best = 0;
                for (int i = 1; i < open.Count; i++)
                {
                    if (estimatedTotal[open[i]] < estimatedTotal[open[best]])
                    {
                        best = i;
                    }
                }
                int current = open[best];
                open.RemoveAt(best);

                // The goal is accepted when picked, not when first reached, so a cheaper route
                // found later still replaces its first cost.
                if (current == goal)
                {
                    return BuildPath(cameFrom, current, from, to);
                }
                closed[current] = true;

                // Decodes the row-major index: with Width 40, index 85 is x 5, y 2.
                int cx = current % Width;
                int cy = current / Width;
                for (int n = 0; n < NeighbourX.Length; n++)
                {
                    int nx = cx + NeighbourX[n];
                    int ny = cy + NeighbourY[n];
                    if (!IsInsideGrid(nx, ny))
                    {
                        continue;
                    }
                    int neighbour = nx + ny * Width;
                    if (closed[neighbour] || Blocked[neighbour])
                    {
                        continue;
                    }

                    bool isDiagonal = NeighbourX[n] != 0 && NeighbourY[n] != 0;
                    // No corner cutting: moving from (cx, cy) to (cx+1, cy+1) needs both (cx+1,
                    // cy) and (cx, cy+1) free.
                    if (isDiagonal && (Blocked[nx + cy * Width] || Blocked[cx + ny * Width]))
                    {
                        continue;
                    }

                    float cost = costFromStart[current] + (isDiagonal ? DiagonalCost : 1f);
                    if (cost < costFromStart[neighbour])
                    {
                        // Closed cells were skipped above, so a cell with a finite cost is already
                        // open and only its cost and parent change.
                        if (costFromStart[neighbour] == float.MaxValue)
                        {
                            open.Add(neighbour);
                        }
                        costFromStart[neighbour] = cost;
                        cameFrom[neighbour] = current;
                        estimatedTotal[neighbour] = cost + Heuristic(nx, ny, goalX, goalY);
                    }
                }
            }
            return null;
        }

        private List<Vector3> BuildPath(int[] cameFrom, int goal, Vector2 from, Vector2 to)
        {
            var cells = new List<int>();
            // Follows parent links back to the start, whose parent stays -1; inserting at the
            // front yields start-to-goal order.
            for (int cell = goal; cell != -1; cell = cameFrom[cell])
            {
                cells.Insert(0, cell);
            }

            var path = new List<Vector3>();
            // The start and goal cells are replaced by the exact requested points; when both share
            // a cell the path is just those two points.
            path.Add(from);
            for (int i = 1; i < cells.Count - 1; i++)
            {
                int previous = cells[i - 1];
                int next = cells[i + 1];
                // Equal index steps mean the same direction: with Width 40, cells 81, 82, 83 step
                // by 1 and 1, so 82 is dropped; cells 81, 82, 122 step by 1 then 40, so 82's
                // center is kept as a turn.
                bool sameDirection = cells[i] - previous == next - cells[i];
                if (!sameDirection)
                {
                    path.Add(GetCellCenter(cells[i] % Width, cells[i] / Width));
                }
            }
            path.Add(to);
            return path;
        }

        private float Heuristic(int x, int y, int goalX, int goalY)
        {
            int dx = Math.Abs(goalX - x);
            int dy = Math.Abs(goalY - y);
            // Octile distance: dx 3, dy 1 gives 3 + 0.414 = 3.414, one diagonal plus two straight
            // steps.
            return Math.Max(dx, dy) + (DiagonalCost - 1f) * Math.Min(dx, dy);
        }

        private int GetCellX(Vector2 position)
        {
            // Floor rather than a cast, so a point just before the origin maps to -1, outside the
            // grid, instead of 0: -0.1 / 0.25 = -0.4 floors to -1.
            return (int)Math.Floor((position.x - GridOrigin.x) / CellSize);
        }

        private int GetCellY(Vector2 position)
        {
            return (int)Math.Floor((position.y - GridOrigin.y) / CellSize);
        }

        private bool IsInsideGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height;
        }

        private Vector2 GetCellCenter(int x, int y)
        {
            return GridOrigin + new Vector2((x + 0.5f) * CellSize, (y + 0.5f) * CellSize);
        }
    }
}
