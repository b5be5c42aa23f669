// Stands in for UnityEngine.Component: a part of a GameObject, with shortcuts to its object and siblings.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        // Makes a component already attached to its object before its field initializers and
        // constructor run, so that they can reach gameObject and transform as in Unity.
        internal static Component Create(Type type, GameObject go)
        {
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.NewInstanceId();
            // The owner is set before the constructor runs, so field initializers and constructors
            // can read gameObject and transform here. Unity instead raises an error when a
            // MonoBehaviour constructor or field initializer calls such engine members.
            c.owner = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    ctor.Invoke(c, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            c.owner = go;
            if (c is MonoBehaviour)
            {
                Object.FillSerializedFields(c, 0);
            }
            return c;
        }

        // Stand-in only: an engine component's share of each frame (animation, sound, particles).
        internal virtual void Advance(float deltaTime)
        {
        }

        // Stand-in only: after Instantiate copied the fields, an engine component copies the state
        // that a field copy would share with the original.
        internal virtual void Copied(Component original)
        {
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        // The old shortcuts, to the object's first component of each engine type.
        public Renderer renderer
        {
            get { return owner == null ? null : owner.GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return owner == null ? null : owner.GetComponent<Collider>(); }
        }

        public Rigidbody rigidbody
        {
            get { return owner == null ? null : owner.GetComponent<Rigidbody>(); }
        }

        public Animation animation
        {
            get { return owner == null ? null : owner.GetComponent<Animation>(); }
        }

        public AudioSource audio
        {
            get { return owner == null ? null : owner.GetComponent<AudioSource>(); }
        }

        public Camera camera
        {
            get { return owner == null ? null : owner.GetComponent<Camera>(); }
        }

        public Light light
        {
            get { return owner == null ? null : owner.GetComponent<Light>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return owner == null ? null : owner.GetComponent<ParticleSystem>(); }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner == null)
                {
                    base.name = value;
                }
                else
                {
                    owner.name = value;
                }
            }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return owner.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return owner.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return owner.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            owner.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            owner.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName)
        {
            owner.SendMessageUpwards(methodName);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            owner.SendMessageUpwards(methodName, value);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            owner.SendMessageUpwards(methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessageUpwards(methodName, value, options);
        }
    }
}
