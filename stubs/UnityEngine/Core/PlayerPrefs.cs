// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value preferences kept in memory;
// EngineHost.Reset clears them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static void DeleteAll() { values.Clear(); }
    }
}
