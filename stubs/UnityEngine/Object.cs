// Stand-in for the Unity engine: Object and ScriptableObject. Only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id;
        string m_name = "";
        internal bool m_destroyed;

        public Object()
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal void NewInstanceId()
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        }

        internal object CloneMemberwise()
        {
            return MemberwiseClone();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Same object; a destroyed object also equals null. (Lists find objects by reference.)
        public override bool Equals(object other)
        {
            if (ReferenceEquals(other, null))
            {
                return m_destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Called when the object is destroyed (now). GameObject and Component override it.
        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, false, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type, false))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }

    // Instantiate: copies a GameObject with its children and components; references inside the copy
    // point at the copy. Script fields follow Unity's rules (serialized fields are copied, other fields
    // keep what the constructor gives); the stand-in's own component types are copied field by field,
    // with their UnityEvents fresh. A type may declare a parameterless method "OnStandInClone" (any
    // access), called on the copy after all fields are set.
    internal static class ObjectCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp)
            {
                srcGo = comp.gameObject;
            }
            if (srcGo == null)
            {
                // A ScriptableObject or other object outside a GameObject is copied memberwise
                // here, so every field, serialized or not, is carried over, and collection fields
                // become shallow copies. Unity builds such a copy from serialized data only, so
                // non-serialized fields there keep their constructor values.
                Object copy = (Object)original.CloneMemberwise();
                copy.NewInstanceId();
                copy.name = original.name + "(Clone)";
                CopyOwnCollections(copy);
                CallHook(copy);
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject cloneGo = CloneTree(srcGo, null, map, pairs);
            cloneGo.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                if (!(p.Key is Transform))
                {
                    CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
                }
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CallHook(p.Value);
            }

            Transform t = cloneGo.m_transform;
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            else
            {
                Engine.AddRoot(cloneGo);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldStays && parent != null)
            {
                Transform st = srcGo.m_transform;
                t.rotation = st.rotation;
                Vector3 ps = parent.lossyScale;
                Vector3 ws = st.lossyScale;
                t.m_localScale = new Vector3(ps.x == 0f ? 0f : ws.x / ps.x, ps.y == 0f ? 0f : ws.y / ps.y, ps.z == 0f ? 0f : ws.z / ps.z);
                t.position = st.position;
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                Engine.RegisterClone(p.Value);
            }
            if (cloneGo.activeInHierarchy)
            {
                Engine.PropagateActivity(cloneGo, true);
            }
            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(true);
            go.name = src.name;
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                if (c is Transform st)
                {
                    Transform t = (Transform)copy;
                    t.CopyFrom(st);
                    t.m_parent = parent;
                    if (parent != null)
                    {
                        parent.m_children.Add(t);
                    }
                    go.m_transform = t;
                }
                go.m_components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                if (!child.m_gameObject.m_destroyed)
                {
                    CloneTree(child.m_gameObject, go.m_transform, map, pairs);
                }
            }
            return go;
        }

        static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static bool IsEventType(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.Events")
                {
                    return true;
                }
            }
            return false;
        }

        static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                if (a.GetType().Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            return f.IsPublic || HasAttribute(f, "SerializeField");
        }

        // Copies the fields of src into dst, declared in `type` and its bases down to the object model's own classes.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(Transform))
                {
                    if (dst is Behaviour b)
                    {
                        b.m_enabled = ((Behaviour)src).m_enabled;
                    }
                    break;
                }
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral)
                    {
                        continue;
                    }
                    object v = f.GetValue(src);
                    if (standIn)
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (v != null && IsEventType(v.GetType()) && f.GetValue(dst) != null))
                        {
                            continue;
                        }
                        f.SetValue(dst, CopyStandInValue(v, map));
                    }
                    else
                    {
                        if (!IsSerializedField(f))
                        {
                            continue;
                        }
                        bool ok;
                        object c = CopySerialized(v, f.FieldType, map, depth, out ok);
                        if (ok)
                        {
                            f.SetValue(dst, c);
                        }
                    }
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            object m;
            if (v != null && map.TryGetValue(v, out m))
            {
                return m;
            }
            return v;
        }

        static object CopyStandInValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object)
            {
                return Remap(v, map);
            }
            object c = CopyCollection(v, e => Remap(e, map));
            return c ?? v;
        }

        // A new collection with the same (mapped) elements; null if v is not a known collection.
        static object CopyCollection(object v, Func<object, object> mapElement)
        {
            Type t = v.GetType();
            if (v is Array a)
            {
                Array b = (Array)a.Clone();
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                {
                    for (int i = 0; i < b.Length; i++)
                    {
                        b.SetValue(mapElement(b.GetValue(i)), i);
                    }
                }
                return b;
            }
            if (!t.IsGenericType)
            {
                return null;
            }
            Type g = t.GetGenericTypeDefinition();
            if (g == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    list.Add(mapElement(e));
                }
                return list;
            }
            if (g == typeof(Dictionary<,>) || g == typeof(HashSet<>) || g == typeof(Queue<>) || g == typeof(LinkedList<>)
                || g == typeof(SortedDictionary<,>) || g == typeof(SortedList<,>))
            {
                return Activator.CreateInstance(t, v);
            }
            if (g == typeof(Stack<>))
            {
                return Activator.CreateInstance(t, Activator.CreateInstance(t, v));
            }
            return null;
        }

        // A copy as Unity's serializer makes it; ok=false when Unity would not serialize the value.
        static object CopySerialized(object v, Type declared, Dictionary<object, object> map, int depth, out bool ok)
        {
            ok = true;
            if (typeof(Object).IsAssignableFrom(declared))
            {
                return Remap(v, map);
            }
            if (declared.IsPrimitive || declared.IsEnum || declared == typeof(string) || declared == typeof(decimal))
            {
                return v;
            }
            if (declared.IsValueType)
            {
                if (v != null && !IsStandIn(declared) && declared.IsSerializable && depth < 7)
                {
                    object boxed = v;
                    CopyFields(v, boxed, declared, map, depth + 1);
                    return boxed;
                }
                return v;
            }
            // A UnityEvent field of a script is left as the copy's constructor made it, so its
            // persistent listeners are not carried over. Unity serializes UnityEvent fields and
            // gives the clone the original's persistent listeners.
            if (IsEventType(declared))
            {
                ok = false;
                return null;
            }
            if (typeof(Delegate).IsAssignableFrom(declared) || declared.IsInterface || declared.IsAbstract && !declared.IsArray)
            {
                ok = false;
                return null;
            }
            if (declared.IsArray || declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A null array or List field stays null in the copy. Unity's serializer does not
                // keep null for these and gives the clone an empty one.
                if (v == null)
                {
                    return null;
                }
                Type elem = declared.IsArray ? declared.GetElementType() : declared.GetGenericArguments()[0];
                if (declared.IsArray && declared.GetArrayRank() != 1)
                {
                    ok = false;
                    return null;
                }
                return CopyCollection(v, e =>
                {
                    bool eok;
                    object r = CopySerialized(e, elem, map, depth + 1, out eok);
                    return eok ? r : e;
                });
            }
            // Unity's serializer gives the clone its own copy of a serialized AnimationCurve or
            // Gradient, so changing it on the clone leaves the original alone. Here both objects
            // share one instance.
            if (IsStandIn(declared))
            {
                // The stand-in's plain data classes (AnimationCurve, Gradient, ...): shared.
                return v;
            }
            if (!declared.IsSerializable || declared.IsGenericType)
            {
                ok = false;
                return null;
            }
            // A null field of a serializable class stays null in the copy here. Unity cannot store
            // null for such fields, so it fills the clone's field with a new default instance.
            if (v == null || depth >= 7)
            {
                return v;
            }
            Type rt = v.GetType();
            object copy = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(rt, true)
                : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(rt);
            CopyFields(v, copy, rt, map, depth + 1);
            return copy;
        }

        // For copies of non-GameObject objects (materials, meshes, ...): own collections, not shared ones.
        static void CopyOwnCollections(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral)
                    {
                        continue;
                    }
                    object v = f.GetValue(o);
                    if (v != null && !(v is string))
                    {
                        object c = CopyCollection(v, e => e);
                        if (c != null)
                        {
                            f.SetValue(o, c);
                        }
                    }
                }
            }
        }

        static void CallHook(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("OnStandInClone", Fields, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(o, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    return;
                }
            }
        }
    }
}
