// Stand-in for the Unity engine (UnityEngine.Input, UnityEngine.KeyCode): keys pressed by the host
// (EngineHost.PressKey) are down during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void Press(KeyCode key) { queued.Add(key); }

        internal static void BeginFrame()
        {
            down = queued;
            queued = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            queued.Clear();
            down.Clear();
        }
    }
}
