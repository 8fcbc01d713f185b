using System;

namespace SimpleJSON
{
    /// <summary>
    /// Stands for a child that is not there: its Value is empty, and a node assigned through it is
    /// added to its parent, under its key.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                JSONArray array = new JSONArray();
                array.Add(null, value);
                m_Node.Add(m_Key, array);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONClass node = new JSONClass();
            node.Add(aKey, aItem);
            m_Node.Add(m_Key, node);
        }

        public override string Value
        {
            get { return ""; }
            set { m_Node.Add(m_Key, new JSONData(value)); }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
