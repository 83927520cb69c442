// Stand-in for Unity's UnityEngine.EventSystems (not Unity's code): the pointer-click path a press takes.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, it is built without an EventSystem.
    /// </summary>
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
