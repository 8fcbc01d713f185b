/*
 * Stores a JSON object's children in a dictionary keyed by name. Reading a key returns the stored
 * child, or a new JSONLazyCreator for a missing key, which adds the key to this object only when
 * something is assigned through it. Add and the setter both assign, so a repeated key replaces its
 * value. ToString writes compact or indented text, recursing into children, and Serialize writes a
 * tag, the count, then each key and child.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// An object: child nodes by key, in the order they were added. A missing key reads as a lazy
    /// creator, which adds the key once something is assigned through it.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (m_Dict.TryGetValue(aKey, out node))
                    return node;
                // A missing key gets a fresh creator on each read. Reading its Value gives "" and
                // leaves Count unchanged.
                return new JSONLazyCreator(this, aKey);
            }
            set { m_Dict[aKey] = value; }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[aKey] = aItem;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_Dict.Values; }
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Any length over 1 means an entry already follows "{", so each entry after the
                // first is preceded by ", ".
                if (result.Length > 1)
                    result += ", ";
                result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            return result + "}";
        }

        public override string ToString(string aPrefix)
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (result.Length > 1)
                    result += ", ";
                // Each nesting level adds three spaces to the prefix.
                result += "\n" + aPrefix + "   \"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            return result + "\n" + aPrefix + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            // The count is written before the pairs so a reader knows how many key and child pairs
            // follow.
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                aWriter.Write(N.Key);
                N.Value.Serialize(aWriter);
            }
        }
    }
}
