// Stands in for UnityEngine.Physics: rays and overlap tests against the colliders the code placed, and the
// physics step (bodies move by their velocity, then OnTriggerEnter goes to both objects of each pair that
// starts to overlap). Collision messages and the other trigger messages are not sent: no script uses them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hitInfo;
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            RaycastHit hitInfo;
            return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray)
        {
            RaycastHit hitInfo;
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float distance)
        {
            RaycastHit hitInfo;
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(ray, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        // The nearest collider on the ray within distance, on a layer of layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            return RaycastAll(ray, distance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return RaycastAll(new Ray(origin, direction), distance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }

        // Every collider on the ray within distance, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, distance))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        // Every collider that the ball touches or holds.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // The pairs that overlapped at the last step, so that each is entered once until it parts.
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static Physics()
        {
            EngineLoop.ResetHandlers += touching.Clear;
        }

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && collider.Live)
                    {
                        found.Add(collider);
                    }
                }
            }
            return found;
        }

        // One physics step, after the scripts' FixedUpdate: bodies move by their velocity.
        internal static void Simulate(float deltaTime)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    Rigidbody body = c as Rigidbody;
                    if (body != null && !body.destroyed)
                    {
                        body.Step(deltaTime);
                    }
                }
            }
            SendTriggers();
        }

        // Unity's rule: a pair of colliders on two bodies enters when one of them is a trigger and one
        // of them moves as a body (a Rigidbody or a CharacterController).
        static void SendTriggers()
        {
            List<Collider> all = Colliders(AllLayers);
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            Bounds[] boxes = all.ConvertAll(c => c.bounds).ToArray();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController))
                        || (bodies[i] != null && bodies[i] == bodies[j]) || !boxes[i].Intersects(boxes[j]) || !Overlap(a, b))
                    {
                        continue;
                    }
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                if (pair.Key.Live && pair.Value.Live)
                {
                    pair.Key.gameObject.SendMessage("OnTriggerEnter", pair.Value, SendMessageOptions.DontRequireReceiver);
                }
                if (pair.Key.Live && pair.Value.Live)
                {
                    pair.Value.gameObject.SendMessage("OnTriggerEnter", pair.Key, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // Two convex shapes overlap when their cores come within the sum of their radii; the nearest
        // points of the cores are found by projecting from one core onto the other in turn.
        static bool Overlap(Collider a, Collider b)
        {
            float reach = a.CoreRadius() + b.CoreRadius();
            Vector3 p = a.CoreBounds().center;
            for (int n = 0; n < 16; n++)
            {
                Vector3 q = b.ClosestOnCore(p);
                p = a.ClosestOnCore(q);
                if ((p - q).sqrMagnitude <= reach * reach + 1E-6f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
