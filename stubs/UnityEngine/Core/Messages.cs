// Stand-in for the Unity engine's script messages: finds a method by name through reflection (private
// too; only the most derived declaration) and calls it, logging any exception so the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            cache[key] = found;
            return found;
        }

        internal static bool Has(Object target, string name) { return Find(target.GetType(), name) != null; }

        internal static object Send(Object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            int count = m.GetParameters().Length;
            if (count > args.Length) return null;
            try
            {
                return m.Invoke(target, count == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
