// Stands in for Pathfinding.Seeker (A* Pathfinding Project): the component that asks AstarPath for paths.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        Path lastPath;

        public Path StartPath(Vector3 start, Vector3 end)
        {
            return StartPath(start, end, null);
        }

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            lastPath = ABPath.Construct(start, end, callback);
            AstarPath.StartPath(lastPath);
            return lastPath;
        }

        public Path GetCurrentPath()
        {
            return lastPath;
        }

        public bool IsDone()
        {
            return lastPath == null || lastPath.IsDone();
        }
    }
}
