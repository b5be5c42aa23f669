// Stands in for Pathfinding.Path (A* Pathfinding Project): a search queued on AstarPath, done a frame later.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public abstract class Path
    {
        public OnPathDelegate callback;
        public List<GraphNode> path = new List<GraphNode>();
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
        public string errorLog = string.Empty;
        bool done;

        public bool IsDone()
        {
            return done;
        }

        // For a coroutine: yields until AstarPath has run the search and called back.
        public IEnumerator WaitForPath()
        {
            while (!done)
            {
                yield return null;
            }
        }

        internal void Fail(string message)
        {
            error = true;
            errorLog = message;
        }

        internal abstract void Search(AstarPath astar);

        internal void Complete()
        {
            done = true;
            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
