// Stand-in for the Unity engine's serializer rules, shared by Instantiate, Resources and JsonUtility:
// which fields are serialized (public or [SerializeField], not [NonSerialized]/readonly; every field of
// the engine stand-in's own types), deep copies, and the defaults Unity gives null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fields lists and caches per type the fields the rules admit, walking up base types;
    /// CopyFields deep-copies them, handing engine objects to remap, and FillNulls fills null ones
    /// through DefaultFor with an empty string, array or list or a new plain-class instance, both
    /// with a depth cap.
    /// </summary>
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        internal static List<FieldInfo> Fields(Type type)
        {
            if (cache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && CanSerialize(f.FieldType)
                        && (IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        list.Add(f);
            cache[type] = list;
            return list;
        }

        internal static Type ListElement(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System") && ListElement(t) == null;
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type element = ListElement(t);
            if (element != null) return (!t.IsArray || t.GetArrayRank() == 1) && ListElement(element) == null && CanSerialize(element);
            if (t.IsValueType) return !t.IsGenericType && (IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false));
            return IsPlainClass(t);
        }

        internal static void CopyFields(object source, object target, Func<Object, Object> remap, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), remap, depth));
        }

        static object CopyValue(object value, Func<Object, Object> remap, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return remap(o);
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), remap, depth), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, remap, depth));
                return copy;
            }
            if (depth > 10) return null;
            // Each clone takes the value's runtime type, so a subclass survives copying, unlike
            // Unity's serializer, which without SerializeReference stores the field as its
            // declared type.
            object clone = Activator.CreateInstance(t, true);
            CopyFields(value, clone, remap, depth + 1);
            return clone;
        }

        internal static void FillNulls(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (f.GetValue(target) == null) f.SetValue(target, DefaultFor(f.FieldType, depth));
        }

        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (ListElement(t) != null) return Activator.CreateInstance(t);
            if (!IsPlainClass(t) || depth >= 10) return null;
            object value = Activator.CreateInstance(t, true);
            FillNulls(value, depth + 1);
            return value;
        }
    }
}
