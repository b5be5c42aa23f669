// Stands in for Pathfinding.ConstantPath (A* Pathfinding Project): every node reachable from a point
// within a walking cost, where one world unit costs 1000.
using UnityEngine;

namespace Pathfinding
{
    public class ConstantPath : Path
    {
        public Vector3 startPoint;
        public int maxGScore;
        public System.Collections.Generic.List<GraphNode> allNodes = new System.Collections.Generic.List<GraphNode>();

        public static ConstantPath Construct(Vector3 start, int maxGScore, OnPathDelegate callback)
        {
            ConstantPath p = new ConstantPath();
            p.startPoint = start;
            p.maxGScore = maxGScore;
            p.callback = callback;
            return p;
        }

        internal override void Search(AstarPath astar)
        {
            GraphNode start = astar.GetNearestWalkable(startPoint);
            if (start == null)
            {
                Fail("No walkable node near the start");
                return;
            }
            // Nearest first, so the last nodes are the farthest ones.
            allNodes = astar.FloodWithin(start, maxGScore);
            path = allNodes;
        }
    }
}
