// Stand-in-only helper (no Unity counterpart): what a tap on a UI object does, for the host and tests.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class UIClick
    {
        // Runs every pointer-click handler on the object, as Unity's event system does: an active and
        // interactable Button's onClick, an EventTrigger's PointerClick entries, an InputField taking
        // the focus, any other IPointerClickHandler. The focus leaves any other InputField first.
        // Returns whether anything ran (the host then falls back to OnMouseDown).
        public static bool Click(GameObject go)
        {
            if (!IsReachable(go)) return false;
            foreach (InputField f in Object.FindObjectsOfType<InputField>())
                if (f.gameObject != go) f.EndEdit();

            PointerEventData data = new PointerEventData();
            bool handled = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                IPointerClickHandler h = c as IPointerClickHandler;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                Selectable s = c as Selectable;
                if (s != null && !s.IsInteractable()) continue;
                EventTrigger t = c as EventTrigger;
                if (t != null && !t.triggers.Exists(e => e != null && e.eventID == EventTriggerType.PointerClick)) continue;
                h.OnPointerClick(data);
                handled = true;
            }
            return handled;
        }

        // A pointer can reach the object: it is active, and no switched-off Canvas or CanvasGroup
        // with blocksRaycasts off is on it or above it.
        public static bool IsReachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (Transform tr = go.transform; tr != null; tr = tr.parent)
            {
                Canvas canvas = tr.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                CanvasGroup g = tr.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
            }
            return true;
        }
    }
}
