// Stands in for Pathfinding.NNInfo (A* Pathfinding Project): the answer of AstarPath.GetNearest.
using UnityEngine;

namespace Pathfinding
{
    public struct NNInfo
    {
        public GraphNode node;
        public Vector3 clampedPosition;

        public NNInfo(GraphNode node)
        {
            this.node = node;
            clampedPosition = node == null ? Vector3.zero : node.position;
        }
    }
}
