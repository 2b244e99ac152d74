// Stand-in for UnityEngine.EventSystems.BaseEventData / PointerEventData (Unity UI): the data handed to pointer handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerDrag;
        public Vector2 delta;
    }
}
