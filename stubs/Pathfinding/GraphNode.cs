// Stands in for Pathfinding.GraphNode (A* Pathfinding Project): one cell of AstarPath's grid.
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        public readonly int x;
        public readonly int z;
        public Vector3 position;
        public bool Walkable = true;

        public GraphNode(int x, int z, Vector3 position)
        {
            this.x = x;
            this.z = z;
            this.position = position;
        }

        public override string ToString()
        {
            return "GraphNode(" + x + "," + z + (Walkable ? "" : ",blocked") + ")";
        }
    }
}
