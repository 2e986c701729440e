// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (data of a UI event).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
