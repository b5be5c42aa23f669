// Stands in for Pathfinding.ABPath (A* Pathfinding Project): the shortest walk from a start point to an end point.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            ABPath p = new ABPath();
            p.startPoint = start;
            p.endPoint = end;
            p.callback = callback;
            return p;
        }

        internal override void Search(AstarPath astar)
        {
            GraphNode start = astar.GetNearestWalkable(startPoint);
            GraphNode end = astar.GetNearestWalkable(endPoint);
            if (start == null || end == null)
            {
                Fail("No walkable node near the start or the end");
                return;
            }
            List<GraphNode> nodes = astar.FindPath(start, end);
            if (nodes == null)
            {
                Fail("Searched the whole area but could not reach the end");
                return;
            }
            path = nodes;
            foreach (GraphNode node in nodes)
            {
                vectorPath.Add(node.position);
            }
        }
    }
}
