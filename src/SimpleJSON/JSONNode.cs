/*
 * Defines the base of a JSON node tree, in which every reader answers empty (a null child, an
 * empty string, a count of zero, no children) and every writer does nothing, so a subclass
 * overrides only what its own kind holds. Escape turns raw text into the body of a JSON string
 * literal.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }

    /// <summary>
    /// The base of every node. A node that does not hold children answers reads with nothing and
    /// ignores writes.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        /// <summary>
        /// Gives back the node that was passed in, even though nothing is removed.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// Yields null for any node that is not a JSONArray, because this is an as cast.
        /// </summary>
        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        /// <summary>
        /// Each backslash and quote, and each newline, return, tab, backspace and form feed,
        /// becomes a two-character escape, so the text a"b becomes a\"b. Every other character,
        /// including other control characters, is copied unchanged.
        /// </summary>
        internal static string Escape(string aText)
        {
            string result = "";
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result += "\\\\"; break;
                    case '\"': result += "\\\""; break;
                    case '\n': result += "\\n"; break;
                    case '\r': result += "\\r"; break;
                    case '\t': result += "\\t"; break;
                    case '\b': result += "\\b"; break;
                    case '\f': result += "\\f"; break;
                    default: result += c; break;
                }
            }
            return result;
        }
    }
}
