// Stand-in for the Unity engine: Component and Behaviour. Only the members the scripts call.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        // Lifecycle state kept by the object model.
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject == null ? null : m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject == null ? base.name : m_gameObject.name; }
            set
            {
                if (m_gameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    m_gameObject.name = value;
                }
            }
        }

        // Enabled for the lifecycle: Behaviour uses its enabled flag, other components are always on.
        internal virtual bool IsEnabledSelf
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        internal override void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            // Destroying a Transform takes its whole GameObject down in this stub, while Unity
            // refuses to destroy a Transform component and leaves the GameObject in place.
            if (m_gameObject != null && this is Transform)
            {
                m_gameObject.DestroyNow();
                return;
            }
            if (m_gameObject != null)
            {
                m_gameObject.RemoveComponent(this);
            }
            else
            {
                m_destroyed = true;
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_gameObject != null && !m_destroyed)
                {
                    Engine.UpdateEnableState(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }

        internal override bool IsEnabledSelf
        {
            get { return m_enabled; }
        }
    }
}
