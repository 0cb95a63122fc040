// Stand-in for the Unity engine's asset deserializer: builds a Resources asset from its JSON file (a
// prefab's GameObject tree or a data asset), and sets fields from JSON by the serializer's rules.
// References: {"ref": id} within the same file, {"path": p} to another Resources asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal sealed class AssetReader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly Dictionary<string, Object> ids = new Dictionary<string, Object>();
        readonly List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
        readonly bool resources;

        AssetReader(bool resources) { this.resources = resources; }

        internal static Object Read(string name, string json, Action<Object> register)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement root = doc.RootElement;
                var reader = new AssetReader(true);
                Object asset;
                if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _))
                {
                    asset = reader.Build(root, null, name);
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(FindType(root.GetProperty("type").GetString()), true);
                    asset.name = name;
                    Serialization.FillNulls(asset, 0);
                    if (root.TryGetProperty("fields", out JsonElement fields)) reader.pending.Add(new KeyValuePair<object, JsonElement>(asset, fields));
                }
                register(asset);
                foreach (var p in reader.pending) reader.SetFields(p.Key, p.Value);
                return asset;
            }
        }

        internal static object FromJson(string json, Type type)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                object target = Activator.CreateInstance(type, true);
                Serialization.FillNulls(target, 0);
                new AssetReader(false).SetFields(target, doc.RootElement);
                return target;
            }
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .Where(x => x != null && (x.FullName == name || x.Name == name))
                .OrderBy(x => (x.FullName == name ? 0 : 2) + (typeof(Object).IsAssignableFrom(x) ? 0 : 1)).FirstOrDefault();
            if (t == null) throw new InvalidOperationException("Resources: unknown type " + name);
            return types[name] = t;
        }

        static Type[] Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;
            }
        }

        GameObject Build(JsonElement e, Transform parent, string defaultName)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName, true);
            if (e.TryGetProperty("active", out JsonElement active)) go.SetActive(active.GetBoolean());
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("id", out JsonElement id)) ids[id.GetString()] = go;
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type t = FindType(c.GetProperty("type").GetString());
                    Component comp = typeof(Transform).IsAssignableFrom(t) ? go.AddComponent(t) : go.Attach((Component)Activator.CreateInstance(t, true));
                    Serialization.FillNulls(comp, 0);
                    if (c.TryGetProperty("id", out JsonElement cid)) ids[cid.GetString()] = comp;
                    if (c.TryGetProperty("fields", out JsonElement fields)) pending.Add(new KeyValuePair<object, JsonElement>(comp, fields));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, "GameObject");
            return go;
        }

        void SetFields(object target, JsonElement fields)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = Serialization.Fields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
                // Unity's serializer writes serialized fields only and quietly skips names it does
                // not know; here a Resources asset also takes a writable public property of that
                // name, and a name matching neither logs a warning.
                PropertyInfo prop = f != null || !resources ? null : target.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType));
                else if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType));
                else if (resources) Debug.LogWarning("Resources: " + target.GetType().Name + " has no serialized field " + p.Name);
            }
        }

        object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive)
            {
                string text = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                return t == typeof(long) || t == typeof(int) || t == typeof(short) || t == typeof(byte) || t == typeof(ulong) || t == typeof(uint)
                    ? System.Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), t)
                    : System.Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return resources ? Reference(v, t) : null;
            Type element = Serialization.ListElement(t);
            if (element != null)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, element)).ToList();
                if (t.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object value = Activator.CreateInstance(t, true);
            Serialization.FillNulls(value, 0);
            SetFields(value, v);
            return value;
        }

        Object Reference(JsonElement v, Type t)
        {
            if (v.TryGetProperty("path", out JsonElement path)) return Resources.Load(path.GetString(), t);
            if (!ids.TryGetValue(v.GetProperty("ref").GetString(), out Object o)) return null;
            return Resources.Adapt(o, t);
        }
    }
}
