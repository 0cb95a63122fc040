// Stand-in for the Unity engine (UnityEngine.ScriptableObject): base of data assets.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillNulls(so, 0);
            return so;
        }
    }
}
