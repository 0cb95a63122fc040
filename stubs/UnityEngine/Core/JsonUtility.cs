// Stand-in for the Unity engine (UnityEngine.JsonUtility): JSON of the serialized fields (public or
// [SerializeField], no properties); references to engine objects are left out.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                    WriteObject(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : (T)AssetReader.FromJson(json, typeof(T)); }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                // Fields that hold engine objects are dropped completely in this stub, where Unity
                // writes each one as an object holding the instance ID.
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj) ?? Serialization.DefaultFor(f.FieldType, 0));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case char c: w.WriteNumberValue(c); break;
                case ulong u: w.WriteNumberValue(u); break;
                case IList list:
                    w.WriteStartArray();
                    foreach (object item in list) WriteValue(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    if (v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
                    else WriteObject(w, v);
                    break;
            }
        }
    }
}
