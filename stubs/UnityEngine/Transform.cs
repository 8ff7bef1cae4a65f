// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and real TRS math). Only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        // Copies the local TRS (and the RectTransform layout) from another transform.
        internal virtual void CopyFrom(Transform other)
        {
            m_localPosition = other.localPosition;
            m_localRotation = other.m_localRotation;
            m_localScale = other.m_localScale;
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("Can't make a transform a child of itself or of its children.");
                    return;
                }
            }
            GameObject go = m_gameObject;
            bool was = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(go);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else
            {
                Engine.AddRoot(go);
            }
            if (worldPositionStays)
            {
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                // The kept scale comes from axis-by-axis division. It matches Unity only where the
                // parent's rotation does not mix unevenly scaled axes.
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                Engine.PropagateActivity(go, now);
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws ArgumentOutOfRangeException here,
            // whereas Unity throws a UnityException with the same message.
            if (index < 0 || index >= m_children.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return m_children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.m_gameObject.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        void SetSiblingIndex(int index)
        {
            List<Transform> s = m_parent != null ? m_parent.m_children : null;
            // A root transform keeps its place here, so SetAsFirstSibling and SetAsLastSibling do
            // nothing on a root. Unity also reorders root objects within the scene.
            if (s == null)
            {
                return;
            }
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        // ---- Local TRS ----

        public virtual Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        // ---- World TRS ----

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // The parent's scale is multiplied in axis by axis, with rotation ignored. Unity
            // derives the lossy scale from the world matrix, so the two differ under a rotated,
            // unevenly scaled parent.
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_localRotation, m_localScale);
                return m_parent == null ? local : m_parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        // ---- Conversions (exact for TRS chains, done level by level) ----

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (q - localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return rotation * d;
        }

        // ---- Movement ----

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
            {
                position += translation;
            }
            else
            {
                position += TransformDirection(translation);
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        // The anchored position is kept; the local position follows from it and the parent's rect.
        Vector2 m_anchoredPosition = Vector2.zero;
        float m_z;
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform r = other as RectTransform;
            if (r != null)
            {
                m_anchoredPosition = r.m_anchoredPosition;
                m_z = r.m_z;
                m_sizeDelta = r.m_sizeDelta;
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_pivot = r.m_pivot;
            }
            else
            {
                localPosition = other.m_localPosition;
            }
        }

        Rect ParentRect()
        {
            RectTransform p = m_parent as RectTransform;
            return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        // Where the anchored position is measured from, in the parent's local space.
        Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
            float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(r.x + m_anchoredPosition.x, r.y + m_anchoredPosition.y, m_z);
            }
            set
            {
                Vector2 r = AnchorReference();
                m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
                m_z = value.z;
            }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_z); }
            set
            {
                m_anchoredPosition = new Vector2(value.x, value.y);
                m_z = value.z;
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        Vector2 Size()
        {
            Rect pr = ParentRect();
            return new Vector2(pr.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x,
                pr.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y);
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-m_pivot.x * s.x, -m_pivot.y * s.y, s.x, s.y);
            }
        }

    }
}
