// Stand-in for UnityEngine.UI.Selectable / ColorBlock (Unity UI): the interactable flag (also switched off by a parent CanvasGroup) and the state colours.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock { }

    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        ColorBlock m_Colors;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        // As in Unity: interactable, and no enabled CanvasGroup on this object or above it says otherwise.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        public virtual void Select() { }
    }
}
