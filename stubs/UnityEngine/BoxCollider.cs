// Stands in for UnityEngine.BoxCollider: a box of size around center, in the transform's space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The box in world space: its center, axes and half-sizes along them.
        void Frame(out Vector3 c, out Vector3[] axes, out float[] half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(center);
            axes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new float[] { Mathf.Abs(s.x * size.x) * 0.5f, Mathf.Abs(s.y * size.y) * 0.5f, Mathf.Abs(s.z * size.z) * 0.5f };
        }

        internal override float CoreRadius()
        {
            return 0f;
        }

        internal override Vector3 ClosestOnCore(Vector3 point)
        {
            Vector3 c;
            Vector3[] axes;
            float[] half;
            Frame(out c, out axes, out half);
            Vector3 d = point - c;
            Vector3 q = c;
            for (int i = 0; i < 3; i++)
            {
                q += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
            }
            return q;
        }

        internal override Bounds CoreBounds()
        {
            Vector3 c;
            Vector3[] axes;
            float[] half;
            Frame(out c, out axes, out half);
            Vector3 e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                e += new Vector3(Mathf.Abs(axes[i].x), Mathf.Abs(axes[i].y), Mathf.Abs(axes[i].z)) * half[i];
            }
            return new Bounds(c, e * 2f);
        }

        // Slab test in the box's own axes.
        internal override bool RayShape(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c;
            Vector3[] axes;
            float[] half;
            Frame(out c, out axes, out half);
            distance = 0f;
            normal = Vector3.zero;
            Vector3 w = ray.origin - c;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(w, axes[i]);
                float d = Vector3.Dot(ray.direction, axes[i]);
                if (Mathf.Abs(d) < 1E-12f)
                {
                    if (o < -half[i] || o > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - o) / d;
                float t2 = (half[i] - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    normal = d > 0f ? -axes[i] : axes[i];
                }
                far = Mathf.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }
            if (near < 0f)
            {
                return false;
            }
            distance = near;
            return true;
        }
    }
}
