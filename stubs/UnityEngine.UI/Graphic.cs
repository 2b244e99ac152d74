// Stand-in for UnityEngine.UI.Graphic / MaskableGraphic (Unity UI): a UI element's colour and its RectTransform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        // A UI element always has a RectTransform; one is made if the object has a plain Transform.
        public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
    }

    public abstract class MaskableGraphic : Graphic { }
}
