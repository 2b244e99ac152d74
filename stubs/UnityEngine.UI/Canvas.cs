// Stand-in for UnityEngine.Canvas / CanvasGroup (Unity UI module): a canvas that can be switched off, a group's alpha and input flags.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        // Nothing is laid out or drawn here, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        bool m_Interactable = true;
        bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }
}
