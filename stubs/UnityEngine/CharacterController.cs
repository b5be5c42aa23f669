// Stands in for UnityEngine.CharacterController: an upright capsule collider of radius and height around center.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override float CoreRadius()
        {
            return Capsule.Radius(transform, radius, 1);
        }

        internal override Vector3 ClosestOnCore(Vector3 point)
        {
            Vector3 a;
            Vector3 b;
            // Here the capsule turns with the transform; Unity keeps it upright.
            Capsule.Segment(transform, center, radius, height, 1, out a, out b);
            return ClosestOnSegment(point, a, b);
        }

        internal override Bounds CoreBounds()
        {
            Vector3 a;
            Vector3 b;
            Capsule.Segment(transform, center, radius, height, 1, out a, out b);
            return SegmentBounds(a, b);
        }

        internal override bool RayShape(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 a;
            Vector3 b;
            Capsule.Segment(transform, center, radius, height, 1, out a, out b);
            return RayCapsule(ray, a, b, CoreRadius(), out distance, out normal);
        }
    }
}
