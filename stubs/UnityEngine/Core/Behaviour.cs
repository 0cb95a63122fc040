// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled and disabled;
// it gets OnEnable/OnDisable when that changes on an active object.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;
        [System.NonSerialized] internal bool awoken, live, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner != null && owner.activeInHierarchy)
                {
                    if (value) Engine.Enable(this);
                    else Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
    }
}
