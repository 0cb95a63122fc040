// Stand-in for the Unity engine's player loop: the scene's objects, activation (Awake, OnEnable,
// OnDisable), pending Start calls, the per-frame order and end-of-frame destruction.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();

        internal static bool InFrame { get; private set; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) BecameActive(go);
            else if (wasActive && !now) BecameInactive(go);
        }

        internal static void BecameActive(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) Activate(b);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy) BecameActive(child.gameObject);
        }

        static void BecameInactive(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                Disable(b);
                if (b is MonoBehaviour mb) Scheduler.StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) BecameInactive(child.gameObject);
        }

        internal static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
            }
            Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live || !b.awoken || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.live = true;
            Messages.Send(b, "OnEnable");
            if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Messages.Send(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, delay > 0f ? Time.now + delay : double.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            }
            else if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) Disable(b);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.awoken) Messages.Send(b, "OnDestroy");
                if (b is MonoBehaviour mb) Scheduler.Forget(mb);
            }
            c.destroyed = true;
        }

        internal static void Frame()
        {
            InFrame = true;
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            while (Time.TakeFixedStep())
            {
                Broadcast("FixedUpdate");
                Rigidbody2D.Simulate(Time.fixedDeltaTime);
                Scheduler.Resume(Scheduler.Phase.Fixed);
            }
            RunStarts();
            Broadcast("Update");
            Scheduler.Resume(Scheduler.Phase.Update);
            Scheduler.RunInvokes();
            Broadcast("LateUpdate");
            EngineHost.RaiseFrameUpdate();
            DestroyPending();
            SceneManager.LoadPending();
            InFrame = false;
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Behaviour b = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (!b.live || b.started) continue;
                b.started = true;
                if (Messages.Send(b, "Start") is System.Collections.IEnumerator routine && b is MonoBehaviour mb)
                    Scheduler.Start(mb, routine);
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                    if (b.live && b.started && !b.destroyed) Messages.Send(b, message);
        }

        static void DestroyPending()
        {
            while (true)
            {
                var due = pendingDestroy.Where(p => p.Value <= Time.now + 1e-6).ToList();
                if (due.Count == 0) break;
                pendingDestroy.RemoveAll(due.Contains);
                foreach (var p in due) DestroyNow(p.Key);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (GameObject go in SceneObjects())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken) Messages.Send(mb, message, args);
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            InFrame = false;
        }
    }
}
