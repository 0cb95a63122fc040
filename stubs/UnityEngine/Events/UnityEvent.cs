// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and the UnityEvent listener list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Only runtime listeners are kept; Unity's persistent, inspector-set calls are absent.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> calls;

        public void AddListener(UnityAction call)
        {
            if (calls == null)
            {
                calls = new List<UnityAction>();
            }
            calls.Add(call);
        }

        public void Invoke()
        {
            if (calls == null)
            {
                return;
            }
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}
