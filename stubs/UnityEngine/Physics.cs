// Stand-in for the Unity engine: colliders, rigidbodies and ray casts against the scene's box and sphere colliders. Only the members the scripts call; no simulation, no trigger or collision messages.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal bool IsLive
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // World-space axis-aligned bounds; empty when the collider is disabled or its object inactive.
        public Bounds bounds
        {
            get { return IsLive ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); }
        }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        internal virtual bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Vector3 half = size * 0.5f;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 w = transform.TransformPoint(corner);
                min = i == 0 ? w : Vector3.Min(min, w);
                max = i == 0 ? w : Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        // The ray goes into the collider's local space and meets the box center +- size/2 there (slab test).
        // With the local direction left unnormalized the ray parameter is the world distance.
        internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 d = toLocal.MultiplyVector(ray.direction);
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = Axis(o, axis);
                float da = Axis(d, axis);
                if (Math.Abs(da) < 1e-12f)
                {
                    if (oa < Axis(min, axis) || oa > Axis(max, axis))
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (Axis(min, axis) - oa) / da;
                float t2 = (Axis(max, axis) - oa) / da;
                float sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    sign = 1f;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = axis;
                    enterSign = sign;
                }
                tExit = Math.Min(tExit, t2);
            }
            // A ray that starts inside the box does not hit it, as in Unity.
            if (enterAxis < 0 || tEnter > tExit || tEnter < 0f || tEnter > maxDistance)
            {
                return false;
            }
            Vector3 localNormal = new Vector3(enterAxis == 0 ? enterSign : 0f, enterAxis == 1 ? enterSign : 0f, enterAxis == 2 ? enterSign : 0f);
            hit.point = ray.origin + ray.direction * tEnter;
            hit.distance = tEnter;
            hit.normal = (transform.rotation * localNormal).normalized;
            hit.collider = this;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius();
            return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
        }

        internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = Vector3.Dot(oc, oc) - r * r;
            // A ray that starts inside the sphere does not hit it, as in Unity.
            if (cc < 0f)
            {
                return false;
            }
            float disc = b * b - cc;
            if (disc < 0f)
            {
                return false;
            }
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance)
            {
                return false;
            }
            hit.point = ray.origin + ray.direction * t;
            hit.distance = t;
            hit.normal = (hit.point - c).normalized;
            hit.collider = this;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        public bool freezeRotation { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;

        public bool isKinematic { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The nearest hit among the scene's live colliders whose layer is in layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            Ray r = new Ray(ray.origin, ray.direction.normalized);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                RaycastHit hit;
                if (c.RayTest(r, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }
}
