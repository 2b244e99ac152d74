// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): the vertical scroll position, moved by drags over its own height, and a velocity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        float m_VerticalNormalizedPosition = 1f;
        Vector2 m_Velocity;
        bool m_Dragging;

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); } }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData) { m_Dragging = IsActive(); m_Velocity = Vector2.zero; }

        // Dragging up by the view's height scrolls one view's worth down (there is no content size here).
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            RectTransform rt = transform as RectTransform;
            float height = rt != null ? rt.rect.height : 0f;
            if (height > 0f) verticalNormalizedPosition -= eventData.delta.y / height;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
    }
}
