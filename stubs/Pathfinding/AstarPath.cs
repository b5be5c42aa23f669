// Stands in for AstarPath (A* Pathfinding Project): one grid graph on the x/z plane and the A* search
// over it. Nothing is scanned from physics: cells are open until code marks them not walkable.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    // Grid settings: width x depth nodes, nodeSize apart, node (0,0) at origin.
    public int width = 100;
    public int depth = 100;
    public float nodeSize = 1f;
    public Vector3 origin = Vector3.zero;

    GraphNode[] nodes;
    readonly List<Path> queue = new List<Path>();

    static readonly int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 };
    static readonly int[] dz = { 0, 0, 1, -1, 1, -1, 1, -1 };

    static AstarPath()
    {
        EngineLoop.ResetHandlers += () => active = null;
    }

    void Awake()
    {
        active = this;
        if (nodes == null)
        {
            Scan();
        }
    }

    void OnDestroy()
    {
        if (active == this)
        {
            active = null;
        }
    }

    void Update()
    {
        if (queue.Count == 0)
        {
            return;
        }
        // Paths started from a callback wait for the next frame.
        List<Path> batch = new List<Path>(queue);
        queue.Clear();
        foreach (Path p in batch)
        {
            // Each path is searched whole within one Update here. The real AstarPath may spread
            // the search over several frames or over threads.
            p.Search(this);
            p.Complete();
        }
    }

    // Rebuilds the grid from the settings, every node walkable.
    public void Scan()
    {
        width = Mathf.Max(1, width);
        depth = Mathf.Max(1, depth);
        nodes = new GraphNode[width * depth];
        for (int z = 0; z < depth; z++)
        {
            for (int x = 0; x < width; x++)
            {
                nodes[z * width + x] = new GraphNode(x, z, origin + new Vector3(x * nodeSize, 0f, z * nodeSize));
            }
        }
    }

    public static void StartPath(Path p)
    {
        if (p == null)
        {
            return;
        }
        if (active == null || active.nodes == null)
        {
            p.Fail("No AstarPath object in the scene");
            p.Complete();
            return;
        }
        active.queue.Add(p);
    }

    public GraphNode GetNode(int x, int z)
    {
        if (nodes == null || x < 0 || z < 0 || x >= width || z >= depth)
        {
            return null;
        }
        return nodes[z * width + x];
    }

    public NNInfo GetNearest(Vector3 position)
    {
        if (nodes == null)
        {
            return new NNInfo(null);
        }
        int x = Mathf.Clamp(Mathf.RoundToInt((position.x - origin.x) / nodeSize), 0, width - 1);
        int z = Mathf.Clamp(Mathf.RoundToInt((position.z - origin.z) / nodeSize), 0, depth - 1);
        return new NNInfo(GetNode(x, z));
    }

    // Sets the nodes inside the bounds (on x and z) back to what a scan finds: walkable.
    public void UpdateGraphs(Bounds bounds)
    {
        if (nodes == null)
        {
            return;
        }
        // Applied at once here. The real AstarPath queues the update, applies it later and
        // rechecks obstacles.
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        foreach (GraphNode node in nodes)
        {
            Vector3 p = node.position;
            if (p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z)
            {
                node.Walkable = true;
            }
        }
    }

    // The walkable node closest to position, searched in growing square rings.
    internal GraphNode GetNearestWalkable(Vector3 position)
    {
        GraphNode centre = GetNearest(position).node;
        if (centre == null || centre.Walkable)
        {
            return centre;
        }
        int range = Mathf.Max(width, depth);
        for (int r = 1; r < range; r++)
        {
            GraphNode best = null;
            float bestDistance = float.MaxValue;
            for (int z = centre.z - r; z <= centre.z + r; z++)
            {
                for (int x = centre.x - r; x <= centre.x + r; x++)
                {
                    if (Mathf.Abs(x - centre.x) != r && Mathf.Abs(z - centre.z) != r)
                    {
                        continue;
                    }
                    GraphNode n = GetNode(x, z);
                    if (n == null || !n.Walkable)
                    {
                        continue;
                    }
                    float d = (n.position - position).sqrMagnitude;
                    if (d < bestDistance)
                    {
                        best = n;
                        bestDistance = d;
                    }
                }
            }
            if (best != null)
            {
                return best;
            }
        }
        return null;
    }

    // Cost of a step in one of the 8 directions, 1000 per world unit; a diagonal may not cut a
    // blocked corner.
    int StepCost(GraphNode from, int dir, out GraphNode to)
    {
        to = GetNode(from.x + dx[dir], from.z + dz[dir]);
        if (to == null || !to.Walkable)
        {
            return -1;
        }
        if (dir < 4)
        {
            return Mathf.RoundToInt(1000f * nodeSize);
        }
        GraphNode side1 = GetNode(from.x + dx[dir], from.z);
        GraphNode side2 = GetNode(from.x, from.z + dz[dir]);
        if (side1 == null || !side1.Walkable || side2 == null || !side2.Walkable)
        {
            return -1;
        }
        return Mathf.RoundToInt(1414f * nodeSize);
    }

    int Heuristic(GraphNode a, GraphNode b)
    {
        int ax = Mathf.Abs(a.x - b.x);
        int az = Mathf.Abs(a.z - b.z);
        int diagonal = Mathf.Min(ax, az);
        int straight = Mathf.Max(ax, az) - diagonal;
        return Mathf.RoundToInt((1414f * diagonal + 1000f * straight) * nodeSize);
    }

    // A* from start to end; null when end cannot be reached.
    internal List<GraphNode> FindPath(GraphNode start, GraphNode end)
    {
        Dictionary<GraphNode, int> g = new Dictionary<GraphNode, int>();
        Dictionary<GraphNode, GraphNode> parent = new Dictionary<GraphNode, GraphNode>();
        HashSet<GraphNode> closed = new HashSet<GraphNode>();
        PriorityQueue<GraphNode, int> open = new PriorityQueue<GraphNode, int>();
        g[start] = 0;
        open.Enqueue(start, Heuristic(start, end));
        while (open.Count > 0)
        {
            GraphNode current = open.Dequeue();
            if (!closed.Add(current))
            {
                continue;
            }
            if (current == end)
            {
                List<GraphNode> result = new List<GraphNode>();
                for (GraphNode n = end; n != null; n = parent.TryGetValue(n, out GraphNode p) ? p : null)
                {
                    result.Add(n);
                }
                result.Reverse();
                return result;
            }
            for (int dir = 0; dir < 8; dir++)
            {
                GraphNode next;
                int cost = StepCost(current, dir, out next);
                if (cost < 0 || closed.Contains(next))
                {
                    continue;
                }
                int score = g[current] + cost;
                int old;
                if (g.TryGetValue(next, out old) && old <= score)
                {
                    continue;
                }
                g[next] = score;
                parent[next] = current;
                open.Enqueue(next, score + Heuristic(next, end));
            }
        }
        return null;
    }

    // Every node reachable from start with a cost of at most maxCost, nearest first.
    internal List<GraphNode> FloodWithin(GraphNode start, int maxCost)
    {
        List<GraphNode> result = new List<GraphNode>();
        Dictionary<GraphNode, int> g = new Dictionary<GraphNode, int>();
        HashSet<GraphNode> closed = new HashSet<GraphNode>();
        PriorityQueue<GraphNode, int> open = new PriorityQueue<GraphNode, int>();
        g[start] = 0;
        open.Enqueue(start, 0);
        while (open.Count > 0)
        {
            GraphNode current = open.Dequeue();
            if (!closed.Add(current))
            {
                continue;
            }
            result.Add(current);
            for (int dir = 0; dir < 8; dir++)
            {
                GraphNode next;
                int cost = StepCost(current, dir, out next);
                if (cost < 0 || closed.Contains(next))
                {
                    continue;
                }
                int score = g[current] + cost;
                int old;
                if (score > maxCost || (g.TryGetValue(next, out old) && old <= score))
                {
                    continue;
                }
                g[next] = score;
                open.Enqueue(next, score);
            }
        }
        return result;
    }
}
