// Stand-in for the Unity engine: GameObject (components, activity, hierarchy lookups). Only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        // A prefab kept out of the scene (see Engine.MakePrefab): no lifecycle, not in Roots, not found.
        internal bool m_isPrefab;

        /// <summary>
        /// Any string can be stored as the tag here, unlike Unity, where setting a tag that is not
        /// defined in the tag manager throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            bool rect = false;
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != null && typeof(RectTransform).IsAssignableFrom(t))
                    {
                        rect = true;
                    }
                }
            }
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.AddRoot(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != null && !typeof(Transform).IsAssignableFrom(t))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        // Used by the cloner: a GameObject without a transform yet, not registered.
        internal GameObject(bool bare)
        {
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf || m_isPrefab)
                {
                    return false;
                }
                Transform p = m_transform.m_parent;
                return p == null || p.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Calling SetActive on a destroyed object silently does nothing here, unlike Unity,
            // where it throws a MissingReferenceException.
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                Engine.PropagateActivity(this, now);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_transform))
                {
                    return m_transform;
                }
                if (componentType == typeof(RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                    return m_transform;
                }
                return null;
            }
            // No DisallowMultipleComponent check is made, so a second copy of such a component is
            // added. Unity refuses to add it.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = req.m_Type0;
                if (t != null && !t.IsAbstract && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = m_transform;
            t.m_gameObject = this;
            t.CopyFrom(old);
            t.m_parent = old.m_parent;
            if (t.m_parent != null)
            {
                int i = t.m_parent.m_children.IndexOf(old);
                t.m_parent.m_children[i] = t;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = t;
                t.m_children.Add(child);
            }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = t;
            old.m_destroyed = true;
            m_transform = t;
        }

        // Called when a component is destroyed (now).
        internal void RemoveComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            Engine.ComponentGoingAway(c, activeInHierarchy);
            m_components.Remove(c);
            c.m_destroyed = true;
        }

        // As Unity: the whole hierarchy gets OnDisable before any of it is destroyed.
        void DisableTree()
        {
            foreach (Component c in m_components.ToArray())
            {
                Engine.ComponentGoingAway(c, false, false);
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_gameObject.DisableTree();
            }
        }

        internal override void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            bool active = activeInHierarchy;
            DisableTree();
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_gameObject.DestroyNow();
            }
            foreach (Component c in m_components.ToArray())
            {
                if (!c.m_destroyed)
                {
                    Engine.ComponentGoingAway(c, active);
                }
            }
            Transform p = m_transform.m_parent;
            if (p != null)
            {
                p.m_children.Remove(m_transform);
                m_transform.m_parent = null;
            }
            else
            {
                Engine.RemoveRoot(this);
            }
            foreach (Component c in m_components)
            {
                c.m_destroyed = true;
            }
            m_destroyed = true;
        }

        // Calls the method of that name with one argument on each behaviour of this object that declares it.
        public void SendMessage(string methodName, object value)
        {
            // Nothing is logged when no behaviour declares the method, unlike Unity, where this
            // overload defaults to SendMessageOptions.RequireReceiver and logs an error.
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour && !c.m_destroyed ? Engine.FindMethod(c.GetType(), methodName, 1) : null;
                if (m != null)
                {
                    Engine.Call(c, m, new[] { value });
                }
            }
        }

        // ---- GetComponent family ----

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // Depth-first walk of this object and its children, skipping inactive ones unless asked.
        internal void Walk(bool includeInactive, Func<GameObject, bool> visit)
        {
            WalkInner(includeInactive, visit);
        }

        bool WalkInner(bool includeInactive, Func<GameObject, bool> visit)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return true;
            }
            if (!visit(this))
            {
                return false;
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (!child.m_gameObject.WalkInner(includeInactive, visit))
                {
                    return false;
                }
            }
            return true;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = default(T);
            bool got = false;
            Walk(includeInactive, go =>
            {
                foreach (Component c in go.m_components)
                {
                    if (c is T t && !c.m_destroyed)
                    {
                        found = t;
                        got = true;
                        return false;
                    }
                }
                return true;
            });
            return got ? found : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren<T>(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Walk(includeInactive, go =>
            {
                foreach (Component c in go.m_components)
                {
                    if (c is T t && !c.m_destroyed)
                    {
                        results.Add(t);
                    }
                }
                return true;
            });
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        // ---- Finding ----

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            int first = rootOnly ? 1 : 0;
            GameObject result = null;
            foreach (GameObject root in Engine.Roots)
            {
                root.Walk(false, go =>
                {
                    if (go.name != parts[first] || (rootOnly && go.m_transform.m_parent != null))
                    {
                        return true;
                    }
                    Transform t = go.m_transform;
                    for (int i = first + 1; i < parts.Length && t != null; i++)
                    {
                        t = t.Find(parts[i]);
                    }
                    if (t != null && t.m_gameObject.activeInHierarchy)
                    {
                        result = t.m_gameObject;
                        return false;
                    }
                    return true;
                });
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
