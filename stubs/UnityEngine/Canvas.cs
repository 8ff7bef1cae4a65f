// Stand-in for the Unity engine: Canvas, RectTransformUtility and the UI value types in UnityEngine
// (TextAnchor, RectOffset). Only the members the scripts call.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        // Null for a screen-space overlay canvas: screen points are then canvas world points.
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // As Unity: the screen point's ray (the camera's, or straight into the screen when cam is null)
        // meets the rectangle's plane; the hit is returned in the rectangle's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray;
            if (cam != null)
            {
                ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
            }
            else
            {
                ray = new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            }
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float distance;
            if (!plane.Raycast(ray, out distance))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(ray.GetPoint(distance));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
