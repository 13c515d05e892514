using System.Collections.Generic;
using UnityEngine;

namespace PassingData
{
    /// <summary>
    /// Answer of the Request_IsWallCollapsed request and payload of WallCollapsed.
    /// </summary>
    public class Res_IsWallCollapsed
    {
        public bool collapsed;
        public List<Vector3> nextPositions;
        public Vector3 failedPoint;
    }
}
