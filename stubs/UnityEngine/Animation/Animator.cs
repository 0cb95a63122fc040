// Stand-in for the Unity engine (UnityEngine.Animator): no clips; records the states played and the triggers set.
// Host/test side (not Unity's API): LastPlayedState, IsTriggerSet.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] private List<int> played;
        [System.NonSerialized] private HashSet<int> triggers;

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void Play(int stateNameHash) { Played.Add(stateNameHash); }

        public void SetTrigger(int id) { Triggers.Add(id); }
        public void ResetTrigger(int id) { Triggers.Remove(id); }

        public int LastPlayedState { get { return Played.Count > 0 ? Played[Played.Count - 1] : 0; } }
        public bool IsTriggerSet(int id) { return Triggers.Contains(id); }

        private List<int> Played { get { return played ?? (played = new List<int>()); } }
        private HashSet<int> Triggers { get { return triggers ?? (triggers = new HashSet<int>()); } }
    }
}
