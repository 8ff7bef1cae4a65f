// Stand-in for the Unity engine: the frame loop and the registry of live objects (driven by the player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase
        {
            Update,
            EndOfFrame
        }

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }

        class DestroyEntry
        {
            public Object target;
            public float time;
        }

        static readonly object s_lock = new object();
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Component> s_updatables = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> s_destroys = new List<DestroyEntry>();
        static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static int s_frame;
        internal static int s_eofFrame;

        static readonly string[] s_perFrame = { "Start", "Update", "LateUpdate", "FixedUpdate" };

        // ---- Public API for the player ----

        // The scene's root objects, in creation order (a snapshot).
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                lock (s_lock)
                {
                    return s_roots.ToArray();
                }
            }
        }

        // One frame: time, Start, FixedUpdate, Update, Invoke timers, coroutines, LateUpdate,
        // destroys, end-of-frame coroutines, then input end of frame.
        public static void Frame(float deltaTime)
        {
            s_frame++;
            Time.Advance(deltaTime);

            Component[] list;
            lock (s_lock)
            {
                s_updatables.RemoveAll(c => c.m_destroyed);
                list = s_updatables.ToArray();
            }
            foreach (Component c in list)
            {
                if (!c.m_started && c.m_enableCalled && !c.m_destroyed)
                {
                    c.m_started = true;
                    CallLifecycle(c, "Start");
                }
            }

            // FixedUpdate runs exactly once per frame, before Update, whatever deltaTime is. Unity
            // instead runs it on its fixed timestep, zero or more times per frame.
            RunPerFrame(list, "FixedUpdate");

            RunPerFrame(list, "Update");
            RunInvokes();
            PollOperations();
            RunCoroutines(Phase.Update);
            RunDestroys();

            RunPerFrame(list, "LateUpdate");
            RunDestroys();

            s_eofFrame++;
            RunCoroutines(Phase.EndOfFrame);
            RunDestroys();

            Input.EndFrame();
        }

        // OnApplicationQuit on every live behaviour, then everything is destroyed (OnDisable, OnDestroy).
        public static void Quit()
        {
            GameObject[] roots;
            lock (s_lock)
            {
                roots = s_roots.ToArray();
            }
            foreach (GameObject root in roots)
            {
                root.Walk(true, go =>
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        if (c.m_awoken && !c.m_destroyed)
                        {
                            CallLifecycle(c, "OnApplicationQuit");
                        }
                    }
                    return true;
                });
            }
            foreach (GameObject root in roots)
            {
                root.DestroyNow();
            }
            lock (s_lock)
            {
                s_coroutines.Clear();
                s_invokes.Clear();
                s_destroys.Clear();
            }
        }

        // Takes a GameObject out of the scene and keeps it as a prefab: it stays activeSelf, but its
        // components get no lifecycle calls, it is not in Roots and is not found by Find*. Instantiate
        // makes live copies of it. Call it right after `new GameObject(..)`, before adding components.
        public static void MakePrefab(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                PropagateActivity(go, false);
            }
            if (go.transform.parent != null)
            {
                go.transform.m_parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else
            {
                RemoveRoot(go);
            }
            go.m_isPrefab = true;
        }

        // ---- Roots ----

        internal static void AddRoot(GameObject go)
        {
            if (go.m_isPrefab)
            {
                return;
            }
            lock (s_lock)
            {
                s_roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            lock (s_lock)
            {
                s_roots.Remove(go);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Roots)
            {
                root.Walk(includeInactive, go =>
                {
                    if (type.IsInstanceOfType(go))
                    {
                        found.Add(go);
                    }
                    foreach (Component c in go.m_components)
                    {
                        if (type.IsInstanceOfType(c) && !c.m_destroyed)
                        {
                            found.Add(c);
                        }
                    }
                    return true;
                });
            }
            return found;
        }

        // ---- Reflection on the scripts' methods ----

        // The most-derived instance method of that name with that many parameters (private ones too).
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = name + "/" + paramCount;
            lock (s_methods)
            {
                Dictionary<string, MethodInfo> cache;
                if (!s_methods.TryGetValue(type, out cache))
                {
                    cache = new Dictionary<string, MethodInfo>();
                    s_methods[type] = cache;
                }
                MethodInfo found;
                if (cache.TryGetValue(key, out found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                    && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
                cache[key] = found;
                return found;
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Calls a lifecycle method the script declares, if any; an IEnumerator result runs as a coroutine.
        internal static void CallLifecycle(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return;
            }
            object r = Call(target, m, null);
            MonoBehaviour mb = target as MonoBehaviour;
            if (r is IEnumerator e && mb != null && !mb.m_destroyed)
            {
                mb.StartCoroutine(e);
            }
        }

        static bool HasPerFrameMethod(Type type)
        {
            foreach (string n in s_perFrame)
            {
                if (FindMethod(type, n, 0) != null)
                {
                    return true;
                }
            }
            return false;
        }

        static void RunPerFrame(Component[] list, string name)
        {
            foreach (Component c in list)
            {
                if (c.m_started && c.m_enableCalled && !c.m_destroyed)
                {
                    MethodInfo m = FindMethod(c.GetType(), name, 0);
                    if (m != null)
                    {
                        Call(c, m, null);
                    }
                }
            }
        }

        // ---- Lifecycle: adding, activity, enabling, removing ----

        internal static void OnComponentAdded(Component c)
        {
            if (HasPerFrameMethod(c.GetType()))
            {
                lock (s_lock)
                {
                    s_updatables.Add(c);
                }
            }
            GameObject go = c.m_gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            c.m_awoken = true;
            CallLifecycle(c, "Awake");
            if (c.IsEnabledSelf && !c.m_enableCalled && !c.m_destroyed && go.activeInHierarchy)
            {
                c.m_enableCalled = true;
                CallLifecycle(c, "OnEnable");
            }
        }

        internal static void RegisterClone(Component c)
        {
            if (HasPerFrameMethod(c.GetType()))
            {
                lock (s_lock)
                {
                    s_updatables.Add(c);
                }
            }
        }

        // A Behaviour's enabled flag changed.
        internal static void UpdateEnableState(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (!go.activeInHierarchy || !b.m_awoken)
            {
                return;
            }
            if (b.enabled && !b.m_enableCalled)
            {
                b.m_enableCalled = true;
                CallLifecycle(b, "OnEnable");
            }
            else if (!b.enabled && b.m_enableCalled)
            {
                b.m_enableCalled = false;
                CallLifecycle(b, "OnDisable");
            }
        }

        // The object's activeInHierarchy became `active`: Awake/OnEnable or OnDisable down the tree.
        internal static void PropagateActivity(GameObject go, bool active)
        {
            if (go.m_destroyed)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || c.m_gameObject != go || go.activeInHierarchy != active)
                {
                    continue;
                }
                if (active)
                {
                    if (!c.m_awoken)
                    {
                        c.m_awoken = true;
                        CallLifecycle(c, "Awake");
                    }
                    if (c.IsEnabledSelf && !c.m_enableCalled && !c.m_destroyed && go.activeInHierarchy)
                    {
                        c.m_enableCalled = true;
                        CallLifecycle(c, "OnEnable");
                    }
                }
                else
                {
                    if (c.m_enableCalled)
                    {
                        c.m_enableCalled = false;
                        CallLifecycle(c, "OnDisable");
                    }
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, x => true);
                    }
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf && child.m_parent == go.m_transform)
                {
                    PropagateActivity(child.m_gameObject, active);
                }
            }
        }

        // A component is being destroyed: OnDisable (if enabled) then OnDestroy (if it woke up).
        internal static void ComponentGoingAway(Component c, bool active, bool destroy = true)
        {
            if (c.m_enableCalled)
            {
                c.m_enableCalled = false;
                CallLifecycle(c, "OnDisable");
            }
            if (!destroy)
            {
                return;
            }
            if (c.m_awoken)
            {
                c.m_awoken = false;
                CallLifecycle(c, "OnDestroy");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            lock (s_lock)
            {
                s_destroys.Add(new DestroyEntry { target = obj, time = Time.time + t });
            }
        }

        static void RunDestroys()
        {
            List<DestroyEntry> due = new List<DestroyEntry>();
            lock (s_lock)
            {
                float now = Time.time;
                for (int i = 0; i < s_destroys.Count; i++)
                {
                    if (s_destroys[i].time <= now)
                    {
                        due.Add(s_destroys[i]);
                        s_destroys.RemoveAt(i);
                        i--;
                    }
                }
            }
            foreach (DestroyEntry d in due)
            {
                if (!d.target.m_destroyed)
                {
                    d.target.DestroyNow();
                }
            }
        }

        // ---- Coroutines ----

        internal static void AddCoroutine(Coroutine c)
        {
            lock (s_lock)
            {
                s_coroutines.Add(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            lock (s_lock)
            {
                foreach (Coroutine c in s_coroutines)
                {
                    if (c.m_owner == (object)owner && match(c))
                    {
                        c.Stop();
                    }
                }
            }
        }

        static void RunCoroutines(Phase phase)
        {
            Coroutine[] list;
            lock (s_lock)
            {
                s_coroutines.RemoveAll(c => c.m_done);
                list = s_coroutines.ToArray();
            }
            foreach (Coroutine c in list)
            {
                if (c.Ready(phase))
                {
                    c.Step();
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            lock (s_lock)
            {
                s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            lock (s_lock)
            {
                s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
            }
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due = new List<InvokeEntry>();
            lock (s_lock)
            {
                float now = Time.time;
                for (int i = 0; i < s_invokes.Count; i++)
                {
                    InvokeEntry e = s_invokes[i];
                    if (e.owner.m_destroyed)
                    {
                        s_invokes.RemoveAt(i);
                        i--;
                    }
                    else if (e.time <= now)
                    {
                        due.Add(e);
                        if (e.rate > 0f)
                        {
                            e.time += e.rate;
                            if (e.time < now)
                            {
                                e.time = now;
                            }
                        }
                        else
                        {
                            s_invokes.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            foreach (InvokeEntry e in due)
            {
                if (e.owner.m_destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    CancelInvokes(e.owner, e.method);
                    continue;
                }
                object r = Call(e.owner, m, null);
                if (r is IEnumerator en && e.owner.m_gameObject.activeInHierarchy)
                {
                    e.owner.StartCoroutine(en);
                }
            }
        }

        // ---- Async operations ----

        internal static void TrackOperation(AsyncOperation op)
        {
            lock (s_lock)
            {
                s_operations.Add(op);
            }
        }

        static void PollOperations()
        {
            AsyncOperation[] list;
            lock (s_lock)
            {
                s_operations.RemoveAll(o => o.CompletedFired);
                list = s_operations.ToArray();
            }
            foreach (AsyncOperation op in list)
            {
                bool done;
                try
                {
                    done = op.isDone;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                }
                if (done)
                {
                    op.FireCompleted();
                }
            }
        }
    }
}
