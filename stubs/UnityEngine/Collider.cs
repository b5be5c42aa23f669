// Stands in for UnityEngine.Collider: a shape placed by its transform, hit by Physics' rays and overlap tests.
namespace UnityEngine
{
    // Each shape is a core (a box, a point or a segment) grown by a radius; Physics works on that.
    public abstract class Collider : Component
    {
        bool enabledFlag = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // The world-space box around the shape.
        public Bounds bounds
        {
            get
            {
                Bounds b = CoreBounds();
                float r = CoreRadius();
                b.extents += new Vector3(r, r, r);
                return b;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float t;
            Vector3 normal;
            if (!RayShape(ray, out t, out normal) || t > distance)
            {
                return false;
            }
            hitInfo = new RaycastHit(this, ray.origin + ray.direction * t, normal, t);
            return true;
        }

        // True when the collider takes part in physics now: enabled, on an active object in the scene.
        internal bool Live
        {
            get { return enabledFlag && !destroyed && owner != null && !owner.destroyed && owner.inScene && owner.activeInHierarchy; }
        }

        internal abstract float CoreRadius();

        internal abstract Vector3 ClosestOnCore(Vector3 point);

        internal abstract Bounds CoreBounds();

        // Where the ray enters the shape; false if it misses or starts inside.
        internal abstract bool RayShape(Ray ray, out float distance, out Vector3 normal);

        internal Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 core = ClosestOnCore(point);
            float r = CoreRadius();
            Vector3 away = point - core;
            float length = away.magnitude;
            return length <= r ? point : core + away * (r / length);
        }

        // Shared by the round shapes: a sphere at center with radius r.
        internal static bool RaySphere(Ray ray, Vector3 center, float r, out float distance)
        {
            distance = 0f;
            Vector3 w = ray.origin - center;
            float b = Vector3.Dot(w, ray.direction);
            float c = w.sqrMagnitude - r * r;
            if (c < 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            distance = -b - (float)System.Math.Sqrt(disc);
            return distance >= 0f;
        }

        // A segment from a to b grown by r (a capsule; a sphere when a == b).
        internal static bool RayCapsule(Ray ray, Vector3 a, Vector3 b, float r, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            if ((o - ClosestOnSegment(o, a, b)).sqrMagnitude < r * r)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            Vector3 axis = b - a;
            float length = axis.magnitude;
            if (length > 1E-6f)
            {
                Vector3 u = axis / length;
                Vector3 w = o - a;
                Vector3 dp = d - u * Vector3.Dot(d, u);
                Vector3 wp = w - u * Vector3.Dot(w, u);
                float qa = Vector3.Dot(dp, dp);
                float qb = 2f * Vector3.Dot(wp, dp);
                float qc = Vector3.Dot(wp, wp) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1E-12f && disc >= 0f)
                {
                    float t = (-qb - (float)System.Math.Sqrt(disc)) / (2f * qa);
                    float along = Vector3.Dot(w + d * t, u);
                    if (t >= 0f && along >= 0f && along <= length)
                    {
                        best = t;
                    }
                }
            }
            float ts;
            if (RaySphere(ray, a, r, out ts) && ts < best)
            {
                best = ts;
            }
            if (RaySphere(ray, b, r, out ts) && ts < best)
            {
                best = ts;
            }
            if (float.IsPositiveInfinity(best))
            {
                return false;
            }
            distance = best;
            Vector3 p = o + d * best;
            normal = (p - ClosestOnSegment(p, a, b)).normalized;
            return true;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float lengthSq = ab.sqrMagnitude;
            if (lengthSq < 1E-12f)
            {
                return a;
            }
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / lengthSq);
        }

        internal static Bounds SegmentBounds(Vector3 a, Vector3 b)
        {
            Bounds box = new Bounds(a, Vector3.zero);
            box.Encapsulate(b);
            return box;
        }

        internal static float MaxAbs(float a, float b)
        {
            return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
        }
    }
}
