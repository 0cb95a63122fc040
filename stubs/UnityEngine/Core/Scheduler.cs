// Stand-in for the Unity engine's coroutine and Invoke scheduling: coroutines resume at their phase of
// the frame; Invoke/InvokeRepeating run by method name in scaled time, on inactive objects too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Scheduler
    {
        internal enum Phase { Fixed, Update }

        sealed class Invocation
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal double Due;
            internal float Repeat;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.LastFrame = Time.frameCount;
            while (!c.Done)
            {
                if (c.Stack.Count == 0)
                {
                    c.Done = true;
                    return;
                }
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Wait = y;
                if (y is WaitForSeconds w) c.ResumeAt = Time.now + w.Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.Wait;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed && c.LastFrame < Time.frameCount;
            if (phase != Phase.Update || c.LastFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.now >= c.ResumeAt - 1e-6;
            if (w is Coroutine other) return other.Done;
            // Every other yielded value resumes at the next frame's Update, so waits that Unity
            // holds longer, such as an AsyncOperation or WaitForEndOfFrame, last one frame here.
            return true;
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToList())
                if (!c.Done && Ready(c, phase)) Step(c);
            running.RemoveAll(c => c.Done);
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in running)
                if (c.Owner == (object)owner && match(c)) c.Done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { Stop(owner, c => true); }

        internal static void Forget(MonoBehaviour owner)
        {
            StopCoroutines(owner);
            invokes.RemoveAll(i => i.Owner == (object)owner);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            if (!Messages.Has(owner, method))
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.now + delay, Repeat = repeat });
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.now < i.Due - 1e-6) continue;
                if (i.Repeat < 0f) invokes.Remove(i);
                else i.Due = Math.Max(i.Due + i.Repeat, Time.now + 1e-5);
                Messages.Send(i.Owner, i.Method);
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static void Reset()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
