// Stands in for UnityEngine.Rigidbody: velocity and forces as state; each physics step moves the body by its
// velocity. Gravity is kept as a setting only: nothing exists for a body to land on.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 velocityValue = Vector3.zero;
        Vector3 angularVelocityValue = Vector3.zero;
        bool sleeping;
        // Set when a force or a velocity came since the last step; a pushed body does not fall asleep.
        bool pushed;
        bool kinematic;

        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        // A body made kinematic stops: it keeps no velocity for when it moves on its own again.
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                {
                    velocityValue = Vector3.zero;
                    angularVelocityValue = Vector3.zero;
                }
            }
        }
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        public float sleepVelocity = 0.14f;
        public float sleepAngularVelocity = 0.14f;

        public Vector3 velocity
        {
            get { return velocityValue; }
            set
            {
                velocityValue = value;
                sleeping = false;
                pushed = true;
            }
        }

        public Vector3 angularVelocity
        {
            get { return angularVelocityValue; }
            set
            {
                angularVelocityValue = value;
                sleeping = false;
                pushed = true;
            }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        // Force and Acceleration act over one physics step; Impulse and VelocityChange at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            float step = Time.fixedDeltaTime;
            float inverseMass = mass > 0f ? 1f / mass : 0f;
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force * (inverseMass * step);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * step;
                    break;
                case ForceMode.Impulse:
                    velocity += force * inverseMass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        }

        // Pushes away from the centre (moved down by upwardsModifier), fading to nothing at the radius;
        // a radius of 0 gives the full force at any distance.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 centre = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 away = position - centre;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            Vector3 direction = distance > 1E-6f ? away / distance : Vector3.up;
            AddForce(direction * strength, mode);
        }

        public void Sleep()
        {
            velocityValue = Vector3.zero;
            angularVelocityValue = Vector3.zero;
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }

        // One physics step: drag, the frozen axes, then the move. A body left alone falls asleep once
        // it is slower than the sleep speeds.
        internal void Step(float deltaTime)
        {
            bool wasPushed = pushed;
            pushed = false;
            if (isKinematic || sleeping)
            {
                return;
            }
            Vector3 v = velocityValue * Mathf.Clamp01(1f - drag * deltaTime);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
            {
                v.z = 0f;
            }
            velocityValue = v;
            Vector3 w = angularVelocityValue * Mathf.Clamp01(1f - angularDrag * deltaTime);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0)
            {
                w.x = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0)
            {
                w.y = 0f;
            }
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0)
            {
                w.z = 0f;
            }
            angularVelocityValue = w;
            if (!wasPushed && v.magnitude < sleepVelocity && w.magnitude < sleepAngularVelocity)
            {
                Sleep();
                return;
            }
            if (v != Vector3.zero)
            {
                transform.position += v * deltaTime;
            }
            float speed = w.magnitude;
            if (speed > 1E-6f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * deltaTime * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }
    }
}
