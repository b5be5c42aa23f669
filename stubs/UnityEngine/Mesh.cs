// Stands in for UnityEngine.Mesh: vertices and the triangles of each submesh, with the box around them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] vertexList = new Vector3[0];
        List<int[]> subMeshes = new List<int[]>();

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexList.Clone(); }
            set { vertexList = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int vertexCount
        {
            get { return vertexList.Length; }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value)
                {
                    subMeshes.Add(new int[0]);
                }
                if (value >= 0 && subMeshes.Count > value)
                {
                    subMeshes.RemoveRange(value, subMeshes.Count - value);
                }
            }
        }

        // All submeshes' triangles together.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] part in subMeshes)
                {
                    all.AddRange(part);
                }
                return all.ToArray();
            }
            set
            {
                subMeshes.Clear();
                subMeshes.Add(value == null ? new int[0] : (int[])value.Clone());
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return submesh >= 0 && submesh < subMeshes.Count ? (int[])subMeshes[submesh].Clone() : new int[0];
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // Unity logs an error for a submesh index at or past subMeshCount and sets nothing,
            // while this stub grows subMeshCount to fit the index.
            if (submesh >= subMeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            subMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
        }

        public Bounds bounds
        {
            get
            {
                if (vertexList.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Bounds box = new Bounds(vertexList[0], Vector3.zero);
                foreach (Vector3 v in vertexList)
                {
                    box.Encapsulate(v);
                }
                return box;
            }
        }

        public void Clear()
        {
            vertexList = new Vector3[0];
            subMeshes.Clear();
        }

        internal void CopyFrom(Mesh source)
        {
            vertexList = (Vector3[])source.vertexList.Clone();
            subMeshes = new List<int[]>();
            foreach (int[] part in source.subMeshes)
            {
                subMeshes.Add((int[])part.Clone());
            }
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            CombineMeshes(combine, true, true);
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            CombineMeshes(combine, mergeSubMeshes, true);
        }

        // Each part brings the vertices of its mesh (moved by its matrix when useMatrices) and the
        // triangles of its submesh; merged, they make one submesh, else one submesh each.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> newVertices = new List<Vector3>();
            List<int[]> parts = new List<int[]>();
            foreach (CombineInstance part in combine)
            {
                if (part.mesh == null)
                {
                    continue;
                }
                int offset = newVertices.Count;
                foreach (Vector3 v in part.mesh.vertexList)
                {
                    newVertices.Add(useMatrices ? part.transform.MultiplyPoint(v) : v);
                }
                int[] source = part.mesh.GetTriangles(part.subMeshIndex);
                int[] moved = new int[source.Length];
                for (int i = 0; i < source.Length; i++)
                {
                    moved[i] = source[i] + offset;
                }
                parts.Add(moved);
            }
            vertexList = newVertices.ToArray();
            subMeshes = new List<int[]>();
            if (mergeSubMeshes)
            {
                List<int> merged = new List<int>();
                foreach (int[] part in parts)
                {
                    merged.AddRange(part);
                }
                subMeshes.Add(merged.ToArray());
            }
            else
            {
                subMeshes.AddRange(parts);
            }
        }
    }
}
