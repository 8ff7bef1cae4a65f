// Stand-in for the Unity engine: Camera with real projection math in Unity's conventions. Only the members the scripts call.
namespace UnityEngine
{
    // The camera looks along its transform's forward (+Z). Screen origin is bottom-left, in pixels of
    // Screen.width x Screen.height; the z of a screen or viewport point is the distance from the
    // camera plane along forward. Scale of the camera's transform is ignored, as in Unity.
    public class Camera : Behaviour
    {
        float m_aspect = -1f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public bool usePhysicalProperties { get; set; }

        // Normalized viewport rectangle on the screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // First enabled camera tagged MainCamera, else the first camera.
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                foreach (Camera c in cameras)
                {
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        // The viewport rectangle in pixels, clipped to the screen as Unity does.
        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.x);
                float y0 = Mathf.Clamp01(r.y);
                float x1 = Mathf.Clamp01(r.x + r.width);
                float y1 = Mathf.Clamp01(r.y + r.height);
                float w = Screen.width;
                float h = Screen.height;
                return new Rect(x0 * w, y0 * h, Mathf.Max(0f, x1 - x0) * w, Mathf.Max(0f, y1 - y0) * h);
            }
        }

        public float aspect
        {
            get
            {
                if (m_aspect > 0f)
                {
                    return m_aspect;
                }
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_aspect = value; }
        }

        // Camera-local point (x right, y up, z forward) for a world point.
        Vector3 ToLocal(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        Vector3 ToWorld(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        // Half extents of the view at distance z from the camera plane.
        void HalfExtents(float z, out float halfWidth, out float halfHeight)
        {
            if (orthographic)
            {
                halfHeight = orthographicSize;
            }
            else
            {
                halfHeight = z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            }
            halfWidth = halfHeight * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToLocal(position);
            float halfWidth, halfHeight;
            HalfExtents(local.z, out halfWidth, out halfHeight);
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfWidth, halfHeight;
            HalfExtents(position.z, out halfWidth, out halfHeight);
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return ToWorld(local);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // From the near plane through the screen point (z of the point is ignored).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : (origin - transform.position).normalized;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
