// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (data of a mouse event).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right
        }

        public InputButton button;
    }
}
