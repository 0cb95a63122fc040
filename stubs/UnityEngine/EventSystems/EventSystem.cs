// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): input routing for UI; current is the first enabled one.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        protected virtual void OnEnable()
        {
            systems.Add(this);
        }

        protected virtual void OnDisable()
        {
            systems.Remove(this);
        }
    }
}
