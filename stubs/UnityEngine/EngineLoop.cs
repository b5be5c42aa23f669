// Stand-in only (no Unity counterpart): the player loop and scene loading that Unity ran around the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Game time that one Frame() stands for; Time.deltaTime is this times Time.timeScale.
        public static float TimeStep = 1f / 30f;

        // The build's scene list, for level index <-> name. Empty: any name loads, with index -1.
        public static List<string> Scenes = new List<string>();

        // Raised when a scene is loaded (after the old objects are dropped), so that the host
        // creates the scene's start objects. Their Awake runs once the handler returns.
        public static event Action<string> SceneLoadRequested;

        // Other stand-ins hook their own static state here, to be cleared by Reset().
        internal static event Action ResetHandlers;

        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string methodName;
            internal float time;
            internal float repeatRate;
            internal bool cancelled;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static int awakeHold;
        static float fixedTime;
        static bool loadPending;
        static string loadName;
        static int loadIndex;
        static bool loadAdditive;
        static AsyncOperation loadOperation;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // Each frame adds the fixed TimeStep rather than the real time taken, so a run gives
            // the same times on every machine.
            Time.Advance(TimeStep);
            Input.BeginFrame();
            // A script enabled during this pass (made by another's Start) starts in the same frame,
            // before any Update, as Unity starts a script on the frame it is enabled.
            bool startedOne = true;
            while (startedOne)
            {
                startedOne = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.destroyed && b.onEnabled && !b.started)
                    {
                        b.started = true;
                        startedOne = true;
                        Send(b, "Start", null, false);
                    }
                }
            }
            fixedTime += Time.deltaTime;
            for (int n = 0; Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime; n++)
            {
                // After ten fixed steps in one frame, the time still owed is dropped. Unity bounds
                // this catch-up with Time.maximumDeltaTime instead.
                if (n == 10)
                {
                    fixedTime = 0f;
                    break;
                }
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                Phase("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedUpdate = false;
                ResumeCoroutines(Coroutine.Wait.FixedUpdate);
            }
            Phase("Update");
            RunInvokes();
            ResumeCoroutines(Coroutine.Wait.NextFrame);
            AdvanceComponents(Time.deltaTime);
            Phase("LateUpdate");
            GUI.BeginPass();
            // OnGUI runs once per frame here. Unity calls it again for each GUI event, layout and
            // repaint.
            Phase("OnGUI");
            GUI.EndPass();
            ProcessDestroys();
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            if (loadPending)
            {
                PerformLoad();
            }
        }

        // Creates the first scene: the host's SceneLoadRequested handler makes its objects.
        public static void StartScene(string name)
        {
            int index = SceneIndex(name);
            Application.loadedLevel = index;
            Application.loadedLevelName = index >= 0 ? Scenes[index] : name;
            RaiseSceneLoad(Application.loadedLevelName);
        }

        // Sends a message (OnApplicationPause, OnApplicationQuit...) to every enabled script.
        public static void Broadcast(string methodName)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.onEnabled)
                {
                    Send(b, methodName, null, false);
                }
            }
        }

        public static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.onEnabled)
                {
                    Send(b, methodName, value, true);
                }
            }
        }

        // Drops every object and all engine state (time, input, GUI, scene list, handlers).
        // The folders (Application.persistentDataPath, dataPath, Resources.root) are kept.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            held.Clear();
            awakeHold = 0;
            fixedTime = 0f;
            loadPending = false;
            loadOperation = null;
            Scenes = new List<string>();
            SceneLoadRequested = null;
            TimeStep = 1f / 30f;
            Time.ResetState();
            Input.ResetState();
            GUI.ResetState();
            Screen.ResetState();
            Application.ResetState();
            Resources.ResetState();
            PlayerPrefs.ResetState();
            Debug.lines.Clear();
            if (ResetHandlers != null)
            {
                ResetHandlers();
            }
        }

        // Objects and their scripts.

        internal static void Register(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                if (go.inScene)
                {
                    continue;
                }
                go.inScene = true;
                objects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        behaviours.Add((MonoBehaviour)c);
                    }
                }
            }
        }

        internal static void CollectTree(GameObject root, List<GameObject> tree)
        {
            tree.Add(root);
            foreach (Transform child in root.transform.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        // Brings a script's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(MonoBehaviour b, bool ignoreHold)
        {
            GameObject go = b.owner;
            if (b.destroyed || go == null || go.destroyed || !go.inScene)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                if (awakeHold > 0 && !ignoreHold)
                {
                    if (!held.Contains(b))
                    {
                        held.Add(b);
                    }
                    return;
                }
                b.awoken = true;
                Send(b, "Awake", null, false);
                if (b.destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool on = active && b.enabledFlag && b.awoken;
            if (on && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable", null, false);
            }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable", null, false);
            }
            if (!go.activeInHierarchy)
            {
                StopCoroutines(b, c => true);
            }
        }

        internal static void RefreshTree(GameObject root, bool ignoreHold)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Refresh((MonoBehaviour)c, ignoreHold);
                    }
                }
            }
        }

        static void ReleaseHeld()
        {
            while (awakeHold == 0 && held.Count > 0)
            {
                MonoBehaviour b = held[0];
                held.RemoveAt(0);
                Refresh(b, false);
            }
        }

        // The engine's own components (animation, sound, particles) move on after Update, as in Unity.
        static void AdvanceComponents(float deltaTime)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed)
                    {
                        c.Advance(deltaTime);
                    }
                }
            }
        }

        static void Phase(string methodName)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.onEnabled)
                {
                    Send(b, methodName, null, false);
                }
            }
        }

        // Destroying.

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                List<Object> due = new List<Object>();
                for (int i = destroys.Count - 1; i >= 0; i--)
                {
                    if (destroys[i].Value <= Time.time)
                    {
                        due.Insert(0, destroys[i].Key);
                        destroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    break;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(call => call.cancelled);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    if (b.onEnabled)
                    {
                        b.onEnabled = false;
                        Send(b, "OnDisable", null, false);
                    }
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy", null, false);
                    }
                    Drop(b);
                }
                if (c.owner != null)
                {
                    c.owner.components.Remove(c);
                }
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.onEnabled)
                    {
                        b.onEnabled = false;
                        Send(b, "OnDisable", null, false);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && !b.destroyed)
                    {
                        Send(b, "OnDestroy", null, false);
                    }
                }
            }
            root.transform.AttachTo(null);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour)
                    {
                        Drop((MonoBehaviour)c);
                    }
                }
            }
        }

        static void Drop(MonoBehaviour b)
        {
            b.destroyed = true;
            StopCoroutines(b, c => true);
            CancelInvokes(b, null);
        }

        // Messages, called by reflection like Unity does, private ones too.

        // The message method: with a value, the one-parameter overload that takes it (else any
        // one-parameter one, else the parameterless one); without, the parameterless one first.
        internal static MethodInfo FindMethod(Type type, string name, bool hasValue, object value = null)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                methods[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length < 2)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            MethodInfo none = Array.Find(found, m => m.GetParameters().Length == 0);
            MethodInfo one = Array.Find(found, m => m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? Array.Find(found, m => m.GetParameters().Length == 1);
            return hasValue ? one ?? none : none ?? one;
        }

        // Calls a message on a script; false if it has no such method.
        internal static bool Send(MonoBehaviour b, string name, object value, bool hasValue)
        {
            MethodInfo method = FindMethod(b.GetType(), name, hasValue, value);
            if (method == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                if (!hasValue)
                {
                    Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
                    return true;
                }
                args = new object[] { Convert(value, parameters[0].ParameterType) };
            }
            IEnumerator routine = Call(b, method, args) as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(b, routine, null);
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value != null && !type.IsInstanceOfType(value) && value is IConvertible && (type.IsPrimitive || type.IsEnum))
            {
                try
                {
                    return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
                }
                catch (Exception)
                {
                }
            }
            return value;
        }

        // Calls a script method; an exception it throws is logged and the loop goes on.
        internal static object Call(MonoBehaviour b, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + method.Name + " of class " + b.GetType().Name + ": " + e.Message);
            }
            return null;
        }

        // Invoke and InvokeRepeating.

        static void RunInvokes()
        {
            foreach (Invocation call in invokes.ToArray())
            {
                if (call.cancelled || call.time > Time.time)
                {
                    continue;
                }
                if (call.target.destroyed)
                {
                    call.cancelled = true;
                    continue;
                }
                if (call.repeatRate < 0f)
                {
                    call.cancelled = true;
                }
                else
                {
                    call.time += call.repeatRate > 0f ? call.repeatRate : Time.deltaTime;
                }
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, false);
                if (method == null || method.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.methodName + " couldn't be called.");
                    continue;
                }
                Call(call.target, method, null);
            }
            invokes.RemoveAll(call => call.cancelled);
        }

        internal static void CancelInvokes(MonoBehaviour b, string methodName)
        {
            foreach (Invocation call in invokes)
            {
                if (call.target == b && (methodName == null || call.methodName == methodName))
                {
                    call.cancelled = true;
                }
            }
        }

        // Coroutines.

        internal static bool CanStartCoroutine(MonoBehaviour b)
        {
            if (b.destroyed || b.owner == null || !b.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (b.owner == null ? "" : b.owner.name) + "' is inactive!");
                return false;
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
        {
            if (routine == null || !CanStartCoroutine(b))
            {
                return null;
            }
            Coroutine c = new Coroutine(b, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void FinishCoroutine(Coroutine finished)
        {
            finished.done = true;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.wait == Coroutine.Wait.Coroutine && c.waitFor == finished)
                {
                    c.Step();
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == b && !c.done && match(c))
                {
                    c.done = true;
                }
            }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(phase))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Scene loading.

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < Scenes.Count; i++)
            {
                if (string.Equals(Scenes[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        internal static AsyncOperation RequestLoad(string name, int index, bool additive)
        {
            if (index < 0 && name != null)
            {
                index = SceneIndex(name);
                if (index < 0 && Scenes.Count > 0)
                {
                    Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                    return null;
                }
            }
            if (name == null)
            {
                if (index < 0 || index >= Scenes.Count)
                {
                    Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
                    return null;
                }
            }
            loadPending = true;
            loadName = index >= 0 ? Scenes[index] : name;
            loadIndex = index;
            loadAdditive = additive;
            // Every load, async or not, completes at the end of the frame that asked for it.
            // Unity's async loads run in the background over later frames.
            loadOperation = new AsyncOperation();
            Application.isLoadingLevel = true;
            return loadOperation;
        }

        static void PerformLoad()
        {
            loadPending = false;
            AsyncOperation operation = loadOperation;
            if (!loadAdditive)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                Compact();
                Application.loadedLevel = loadIndex;
                Application.loadedLevelName = loadName;
                Time.LevelLoaded();
            }
            RaiseSceneLoad(loadName);
            if (!loadAdditive)
            {
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.destroyed && b.onEnabled)
                    {
                        Send(b, "OnLevelWasLoaded", loadIndex, true);
                    }
                }
            }
            Application.isLoadingLevel = loadPending;
            operation.done = true;
        }

        static void RaiseSceneLoad(string name)
        {
            awakeHold++;
            try
            {
                if (SceneLoadRequested != null)
                {
                    SceneLoadRequested(name);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                awakeHold--;
            }
            ReleaseHeld();
        }
    }
}
