// Stand-in for the Unity engine: the pointer event types (no event system sends them; the host calls the handlers).

namespace UnityEngine.EventSystems
{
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
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
