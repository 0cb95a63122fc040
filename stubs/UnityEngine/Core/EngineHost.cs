// Stand-in for the Unity engine: its host-side entry (not part of Unity's API). The example and the tests
// advance frames, press keys and deliver physics contacts here; other stand-ins hook the frame and reset.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action Resetting;

        public static event Action FrameUpdate;

        public static void Reset()
        {
            Engine.Reset();
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            SceneManager.Reset();
            Application.Reset();
            Resetting?.Invoke();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            if (trigger)
            {
                Send(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                Send(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
            else
            {
                Send(a, "OnCollisionEnter2D", new Collision2D(b));
                Send(b, "OnCollisionEnter2D", new Collision2D(a));
            }
        }

        public static void EndContact(GameObject a, GameObject b)
        {
            Send(a, "OnCollisionExit2D", new Collision2D(b));
            Send(b, "OnCollisionExit2D", new Collision2D(a));
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Messages.Send(mb, message, arg);
        }

        internal static void RaiseFrameUpdate()
        {
            if (FrameUpdate == null) return;
            foreach (Action handler in FrameUpdate.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
