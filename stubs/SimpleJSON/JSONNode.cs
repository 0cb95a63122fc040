// Stand-in for SimpleJSON (namespace SimpleJSON): JSONNode and the node kinds beside the game's own
// JSONArray.cs, and JSON.Parse over System.Text.Json. Compiled into the game's assembly.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace SimpleJSON
{
    public enum JSONBinaryTag : byte
    {
        Array = 1,
        Class = 2,
        Value = 3
    }

    /// <summary>Base node: reads of a missing child give null, Value "" (so AsInt 0).</summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public virtual int AsInt
        {
            get
            {
                int v;
                // The text is parsed with the invariant culture, whereas SimpleJSON uses the
                // current culture.
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }
    }

    /// <summary>Object node; a missing key reads as a JSONLazyCreator.</summary>
    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                // SimpleJSON overloads == so that a JSONLazyCreator equals null, but here the
                // creator returned for a missing key compares unequal to null.
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { m_Dict[aKey] = value; }
        }

        public override int Count { get { return m_Dict.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return m_Dict.Values; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            // A null key throws here, whereas SimpleJSON's JSONClass stores a null or empty key
            // under a fresh Guid.
            m_Dict[aKey] = aItem;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var pair in m_Dict)
            {
                parts.Add(JSONData.Quote(pair.Key) + ":" + pair.Value);
            }
            return "{" + string.Join(", ", parts) + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (var pair in m_Dict)
            {
                aWriter.Write(pair.Key);
                pair.Value.Serialize(aWriter);
            }
        }
    }

    /// <summary>Leaf node holding its value as text (numbers as written, true/false/null as words).</summary>
    public class JSONData : JSONNode
    {
        private readonly string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data; } }

        internal static string Quote(string s)
        {
            return JsonSerializer.Serialize(s);
        }

        public override string ToString()
        {
            return Quote(m_Data);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }

    /// <summary>Stands where a child is missing; writing through it creates the child in its parent.</summary>
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        private readonly string m_Key;
        private JSONNode m_Created;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        /// <summary>
        /// No int indexer is overridden, so reading an index gives null and writing one is dropped,
        /// whereas SimpleJSON's creator builds a JSONArray.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Create(new JSONClass()).Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Create(aKey == null ? (JSONNode)new JSONArray() : new JSONClass()).Add(aKey, aItem);
        }

        private JSONNode Create(JSONNode node)
        {
            if (m_Created == null)
            {
                m_Created = node;
                m_Node.Add(m_Key, node);
            }
            return m_Created;
        }

        public override string ToString()
        {
            return "";
        }
    }

    public static class JSON
    {
        /// <summary>Parses JSON text; no text gives null, malformed text throws JsonException.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON))
                return null;
            using (var doc = JsonDocument.Parse(aJSON))
            {
                return Build(doc.RootElement);
            }
        }

        private static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, Build(p.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (var item in e.EnumerateArray())
                    {
                        arr.Add(null, Build(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    return new JSONData(e.GetRawText());
            }
        }
    }
}
