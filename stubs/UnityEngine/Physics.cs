// Stands in for UnityEngine.Physics: rays and overlap tests against the colliders the code placed, and the
// physics step (bodies move by their velocity; OnTriggerEnter when a trigger starts to overlap).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        // Collider pairs that overlapped at the last step, so that OnTriggerEnter is sent once per meeting.
        static readonly HashSet<long> touching = new HashSet<long>();

        static Physics()
        {
            EngineLoop.ResetHandlers += touching.Clear;
        }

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

        // Two shapes meet when their cores come within the sum of their radii. The cores are convex,
        // so projecting back and forth between them closes in on their nearest points.
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 onA = a.ClosestOnCore(b.ClosestOnCore(a.bounds.center));
            Vector3 onB = b.ClosestOnCore(onA);
            for (int i = 0; i < 32; i++)
            {
                Vector3 next = a.ClosestOnCore(onB);
                onB = b.ClosestOnCore(next);
                bool settled = (next - onA).sqrMagnitude < 1E-10f;
                onA = next;
                if (settled)
                {
                    break;
                }
            }
            float reach = a.CoreRadius() + b.CoreRadius() + 1E-4f;
            return (onA - onB).sqrMagnitude <= reach * reach;
        }

        // One physics step, after the scripts' FixedUpdate: bodies move, then a trigger and a collider
        // that have begun to overlap each get OnTriggerEnter. As in Unity, one of the two must be a
        // trigger and one must move (a Rigidbody or a CharacterController).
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

            List<Collider> all = Colliders(AllLayers);
            Bounds[] boxes = new Bounds[all.Count];
            Rigidbody[] bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                boxes[i] = all[i].bounds;
                bodies[i] = all[i].attachedRigidbody;
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> entered = new List<Collider[]>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                bool movesA = bodies[i] != null || a is CharacterController;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    if (!movesA && bodies[j] == null && !(b is CharacterController))
                    {
                        continue;
                    }
                    if ((bodies[i] != null && bodies[i] == bodies[j]) || !boxes[i].Intersects(boxes[j]) || !Overlap(a, b))
                    {
                        continue;
                    }
                    long key = PairKey(a, b);
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add(new Collider[] { a, b });
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (Collider[] pair in entered)
            {
                SendTriggerEnter(pair[0], pair[1]);
                SendTriggerEnter(pair[1], pair[0]);
            }
        }

        static long PairKey(Collider a, Collider b)
        {
            long x = (uint)a.GetInstanceID();
            long y = (uint)b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        // To the collider's object and, when the collider is a part of a body on a parent, to the body's.
        static void SendTriggerEnter(Collider self, Collider other)
        {
            if (!self.Live || !other.Live)
            {
                return;
            }
            Rigidbody body = self.attachedRigidbody;
            GameObject bodyObject = body == null ? null : body.gameObject;
            Receive(self.gameObject, other);
            if (bodyObject != null && bodyObject != self.gameObject && !bodyObject.destroyed)
            {
                Receive(bodyObject, other);
            }
        }

        // Trigger messages reach disabled scripts too, as in Unity.
        static void Receive(GameObject go, Collider other)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed && b.awoken)
                {
                    EngineLoop.Send(b, "OnTriggerEnter", other, true);
                }
            }
        }
    }
}
