// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): input routing for UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
