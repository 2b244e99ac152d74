// Stand-in for UnityEngine.UI.InputField (Unity UI): text, keyboard focus, caret, onEndEdit when the focus goes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        string m_Text = string.Empty;
        int m_CaretPosition;
        bool m_Focused;
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (m_CaretPosition > m_Text.Length) m_CaretPosition = m_Text.Length;
            }
        }

        public bool isFocused { get { return m_Focused; } }
        public int caretPosition { get { return m_CaretPosition; } set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); } }

        // Takes the keyboard focus (from any other field) when active and interactable.
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            foreach (InputField other in FindObjectsOfType<InputField>())
                if (other != this) other.EndEdit();
            m_Focused = true;
        }

        public override void Select() { ActivateInputField(); }

        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

        // Stand-in-only: the focus leaves the field (a touch elsewhere); fires onEndEdit as Unity does.
        internal void EndEdit()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        void OnDisable() { m_Focused = false; }
    }
}
