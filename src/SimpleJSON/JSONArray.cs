/*
 * Keeps child nodes in an ordered list and stands in for a JSON array. Reading an index past
 * either end gives a lazy creator tied to this array instead of throwing. Writing an index past
 * either end, or writing under any string key, appends to the list. The array prints itself as
 * text, with or without indentation, and writes a binary form: an Array tag, the count, then each
 * child's own serialization in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON {
    public class JSONArray : JSONNode, IEnumerable {
        private List<JSONNode> m_List = new List<JSONNode>();
        #region common interface

        public JSONArray () {
        }
        public override JSONNode this [int aIndex] {
            get {
                // Reading index -1 or Count returns a placeholder bound to this array rather than
                // throwing.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator (this);
                return m_List [aIndex];
            }
            set {
                // Any index out of range appends, so setting index 5 on a two-element array stores
                // the value at index 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add (value);
                else
                    m_List [aIndex] = value;
            }
        }

        /// <summary>
        /// Keys have no meaning here: reads give a placeholder and writes append.
        /// </summary>
        public override JSONNode this [string aKey] {
            get { return new JSONLazyCreator (this); }
            set { m_List.Add (value); }
        }

        public override int Count {
            get { return m_List.Count; }
        }

        public override void Add (string aKey, JSONNode aItem) {
            m_List.Add (aItem);
        }

        public override JSONNode Remove (int aIndex) {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List [aIndex];
            m_List.RemoveAt (aIndex);
            return tmp;
        }
        /// <summary>
        /// Returns the argument whether or not it was found in the list.
        /// </summary>
        public override JSONNode Remove (JSONNode aNode) {
            m_List.Remove (aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs {
            get {
                foreach (JSONNode N in m_List) {
                    yield return N;
                }
            }
        }

        public IEnumerator GetEnumerator () {
            foreach (JSONNode N in m_List) {
                yield return N;
            }
        }
        #endregion common interface


        public override string ToString () {
            string result = "[ ";
            foreach (JSONNode N in m_List) {
                // "[ " has length 2, so a comma is added only after the first element has been
                // written.
                if (result.Length > 2)
                    result += ", ";
                result += N.ToString ();
            }
            result += " ]";
            return result;
        }
        public override string ToString (string aPrefix) {
            string result = "[ ";
            foreach (JSONNode N in m_List) {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += N.ToString (aPrefix + "   ");
            }
            result += "\n" + aPrefix + "]";
            return result;
        }

        public override void Serialize (System.IO.BinaryWriter aWriter) {
            aWriter.Write ((byte)JSONBinaryTag.Array);
            // The count comes before the children so a reader knows how many nodes follow.
            aWriter.Write (m_List.Count);
            for (int i = 0; i < m_List.Count; i++) {
                m_List [i].Serialize (aWriter);
            }
        }
    }
}
