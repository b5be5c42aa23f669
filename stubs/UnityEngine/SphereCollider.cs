// Stands in for UnityEngine.SphereCollider: a ball of radius around center, scaled by the largest axis.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override float CoreRadius()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Abs(radius) * Mathf.Max(MaxAbs(s.x, s.y), Mathf.Abs(s.z));
        }

        internal override Vector3 ClosestOnCore(Vector3 point)
        {
            return transform.TransformPoint(center);
        }

        internal override Bounds CoreBounds()
        {
            return new Bounds(transform.TransformPoint(center), Vector3.zero);
        }

        internal override bool RayShape(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            normal = Vector3.zero;
            if (!RaySphere(ray, c, CoreRadius(), out distance))
            {
                return false;
            }
            normal = (ray.origin + ray.direction * distance - c).normalized;
            return true;
        }
    }
}
