// Stands in for UnityEngine.Object: names, instance ids, Instantiate, Destroy and Unity's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        internal void NewInstanceId()
        {
            instanceId = ++nextId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return Compare(this, other as Object);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool Compare(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.destroyed;
            }
            if (aNull)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Compare(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Compare(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !Compare(o, null);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, Quaternion.identity, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation, true);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                EngineLoop.DestroyNow(obj);
            }
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored in this stub, while Unity refuses to destroy an
            // asset unless it is true.
            DestroyImmediate(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        // Copying: a GameObject or Component copies the whole object tree with its components;
        // fields that point into the copied tree are pointed at the copies.

        static Object Clone(Object original, Vector3? position, Quaternion rotation, bool placed)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            if (sourceGo == null && original is Component)
            {
                sourceGo = ((Component)original).gameObject;
            }
            if (sourceGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.NewInstanceId();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject rootCopy = CopyTree(sourceGo, null, map, pairs);
            rootCopy.name = sourceGo.name + "(Clone)";
            if (placed)
            {
                rootCopy.transform.position = position.Value;
                rootCopy.transform.rotation = rotation;
            }
            foreach (Component[] pair in pairs)
            {
                CopyFields(pair[0], pair[1], map);
            }
            foreach (Component[] pair in pairs)
            {
                pair[1].Copied(pair[0]);
            }
            EngineLoop.Register(rootCopy);
            if (rootCopy.activeInHierarchy)
            {
                EngineLoop.RefreshTree(rootCopy, true);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform t = copy.transform;
            map[source.transform] = t;
            t.localPositionValue = source.transform.localPositionValue;
            t.localRotationValue = source.transform.localRotationValue;
            t.localScaleValue = source.transform.localScaleValue;
            if (parent != null)
            {
                t.AttachTo(parent);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = Component.Create(c.GetType(), copy);
                if (c is Behaviour)
                {
                    ((Behaviour)cc).enabledFlag = ((Behaviour)c).enabledFlag;
                }
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add(new Component[] { c, cc });
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, t, map, pairs);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        // Script fields are copied as Unity serializes them (public or [SerializeField], not
        // [NonSerialized]); the stand-in's own component types copy every field.
        static FieldInfo[] FieldsToCopy(Type type)
        {
            FieldInfo[] result;
            if (copiedFields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsInitOnly && !engineType) || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (engineType || (serialized && IsSerializable(f.FieldType)))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            copiedFields[type] = result;
            return result;
        }

        // As Unity's serializer does for a new script: serialized fields that are null get an empty
        // array or list, or a new instance of their [Serializable] class (whose own fields get the same).
        internal static void FillSerializedFields(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        || f.GetValue(target) != null || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || !IsSerializable(type))
                    {
                        continue;
                    }
                    if (type.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (!type.IsValueType && depth < 7)
                    {
                        object value = Activator.CreateInstance(type);
                        if (!type.IsGenericType)
                        {
                            FillSerializedFields(value, depth + 1);
                        }
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool IsSerializable(Type type)
        {
            // Every value type counts as serializable in this stub, while Unity serializes a
            // custom struct only when it is marked [Serializable].
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            // A one-dimensional array or list of lists or arrays passes here, though Unity
            // serializes no such nested collection.
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsToCopy(source.GetType()))
            {
                bool engineField = f.DeclaringType.Assembly == typeof(Object).Assembly;
                f.SetValue(copy, CopyValue(f.GetValue(source), map, engineField, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (depth > 7)
            {
                return null;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map, shallow, depth + 1), i);
                }
                return arrayCopy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map, shallow, depth + 1));
                }
                return listCopy;
            }
            if (shallow || !IsSerializable(type))
            {
                return value;
            }
            // The copy takes the runtime type of the value, while Unity writes a plain serialized
            // field as its declared type, so a derived instance comes back as the base class
            // there.
            object instance = Activator.CreateInstance(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    {
                        f.SetValue(instance, CopyValue(f.GetValue(value), map, false, depth + 1));
                    }
                }
            }
            return instance;
        }
    }
}
