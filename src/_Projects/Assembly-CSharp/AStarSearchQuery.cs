/*
 * Handle for one queued path search, filled in by PathfindingEngine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    public class AStarSearchQuery
    {
        public bool IsPathComputed;
        public bool PathFound;
        public List<Vector3> VectorPath;
    }
}
