// Stand-in for the Unity engine: UnityEngine.UI graphics, scroll view and layout. Only the members the scripts call.
// Nothing is drawn: the graphics keep what the scripts set.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public bool supportRichText = true;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    // The normalized positions are read from and written to the content's place inside the viewport, as in
    // Unity (content bounds against viewport bounds, in the viewport's space). onValueChanged fires in
    // LateUpdate when the content has moved since the previous frame.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// This setting is kept but never applied. The content is never held inside the viewport,
        /// whereas Unity clamps it or pulls it back in LateUpdate for Clamped and Elastic.
        /// </summary>
        public MovementType movementType = MovementType.Elastic;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        [NonSerialized] private bool m_HasPrevPosition;
        [NonSerialized] private Vector2 m_PrevPosition;

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : transform as RectTransform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            RectTransform view = viewRect;
            if (content == null || view == null)
            {
                return false;
            }
            Rect vr = view.rect;
            Rect cr = content.rect;
            Vector3 a = view.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMin, cr.yMin, 0f)));
            Vector3 b = view.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMax, cr.yMax, 0f)));
            if (axis == 0)
            {
                viewMin = vr.xMin;
                viewSize = vr.width;
                contentMin = Mathf.Min(a.x, b.x);
                contentSize = Mathf.Abs(b.x - a.x);
            }
            else
            {
                viewMin = vr.yMin;
                viewSize = vr.height;
                contentMin = Mathf.Min(a.y, b.y);
                contentSize = Mathf.Abs(b.y - a.y);
            }
            return true;
        }

        private float GetNormalizedPosition(int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return 0f;
            }
            float hiddenLength = contentSize - viewSize;
            if (hiddenLength <= 0f)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / hiddenLength;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return;
            }
            float hiddenLength = contentSize - viewSize;
            float delta = viewMin - value * hiddenLength - contentMin;
            if (Mathf.Abs(delta) > 0.01f)
            {
                Vector3 localPosition = content.localPosition;
                if (axis == 0)
                {
                    localPosition.x += delta;
                }
                else
                {
                    localPosition.y += delta;
                }
                content.localPosition = localPosition;
            }
        }

        protected virtual void LateUpdate()
        {
            if (content == null)
            {
                return;
            }
            Vector2 position = content.anchoredPosition;
            // Only a change in the content's anchored position counts as a move here. Unity also
            // fires onValueChanged when the content or view bounds change.
            bool moved = m_HasPrevPosition && position != m_PrevPosition;
            m_HasPrevPosition = true;
            m_PrevPosition = position;
            if (moved)
            {
                onValueChanged.Invoke(normalizedPosition);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
    }

    // Keeps its settings; the scripts that use it place the children themselves.
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public Corner startCorner = Corner.UpperLeft;
        public Axis startAxis = Axis.Horizontal;
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;
    }
}
