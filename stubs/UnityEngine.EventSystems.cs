// Stand-in for Unity's event system data (UnityEngine.EventSystems): only the type that Menu names.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
