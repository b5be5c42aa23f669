// Stands in for Pathfinding.SimpleSmoothModifier (A* Pathfinding Project): rounds the corners of a path.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class SimpleSmoothModifier : MonoBehaviour
    {
        // Each segment is cut into 2^subdivisions pieces, then every inner point is pulled
        // iterations times towards the middle of its neighbours by strength.
        public int subdivisions = 2;
        public int iterations = 2;
        public float strength = 0.5f;

        public List<Vector3> SmoothSimple(List<Vector3> path)
        {
            if (path == null || path.Count < 3)
            {
                return path == null ? null : new List<Vector3>(path);
            }
            int pieces = 1 << Mathf.Clamp(subdivisions, 0, 10);
            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i < path.Count - 1; i++)
            {
                for (int k = 0; k < pieces; k++)
                {
                    points.Add(Vector3.Lerp(path[i], path[i + 1], (float)k / pieces));
                }
            }
            points.Add(path[path.Count - 1]);
            for (int it = 0; it < iterations; it++)
            {
                Vector3 previous = points[0];
                for (int i = 1; i < points.Count - 1; i++)
                {
                    Vector3 here = points[i];
                    Vector3 middle = (previous + points[i + 1]) * 0.5f;
                    points[i] = Vector3.Lerp(here, middle, strength);
                    previous = here;
                }
            }
            return points;
        }
    }
}
