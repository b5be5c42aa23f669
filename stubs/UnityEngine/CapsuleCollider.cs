// Stands in for UnityEngine.CapsuleCollider: a capsule of radius and height around center along an axis (0 x, 1 y, 2 z).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override float CoreRadius()
        {
            return Capsule.Radius(transform, radius, direction);
        }

        internal override Vector3 ClosestOnCore(Vector3 point)
        {
            Vector3 a;
            Vector3 b;
            Capsule.Segment(transform, center, radius, height, direction, out a, out b);
            return ClosestOnSegment(point, a, b);
        }

        internal override Bounds CoreBounds()
        {
            Vector3 a;
            Vector3 b;
            Capsule.Segment(transform, center, radius, height, direction, out a, out b);
            return SegmentBounds(a, b);
        }

        internal override bool RayShape(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 a;
            Vector3 b;
            Capsule.Segment(transform, center, radius, height, direction, out a, out b);
            return RayCapsule(ray, a, b, CoreRadius(), out distance, out normal);
        }
    }

    // The capsule in world space, shared with CharacterController.
    internal static class Capsule
    {
        internal static float Radius(Transform t, float radius, int direction)
        {
            Vector3 s = t.lossyScale;
            float scale = direction == 0 ? Collider.MaxAbs(s.y, s.z) : direction == 2 ? Collider.MaxAbs(s.x, s.y) : Collider.MaxAbs(s.x, s.z);
            return Mathf.Abs(radius) * scale;
        }

        // The segment between the centers of the two end caps.
        internal static void Segment(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b)
        {
            Vector3 s = t.lossyScale;
            Vector3 localAxis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = Mathf.Abs(direction == 0 ? s.x : direction == 2 ? s.z : s.y);
            float half = Mathf.Max(0f, Mathf.Abs(height) * axisScale * 0.5f - Radius(t, radius, direction));
            Vector3 c = t.TransformPoint(center);
            Vector3 axis = t.rotation * localAxis;
            a = c - axis * half;
            b = c + axis * half;
        }
    }
}
