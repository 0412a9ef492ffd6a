/*
 * Reads as empty text until a value is assigned through it; then it wraps the value in a new leaf,
 * object or array and adds that to its parent, under the stored key or appended if there is none.
 * Placeholders chain: for a placeholder p, p["b"]["c"] = v builds {"c": v} and passes it to p's
 * Add override, which wraps it as {"b": {"c": v}} for p's own parent.
 */
namespace SimpleJSON
{
    /// <summary>
    /// What a missing key or index gives. It equals null until something is assigned to it; the
    /// assignment then adds the value to the parent.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
            m_Key = null;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            // aIndex is ignored: the value becomes the only element of a new array.
            set
            {
                JSONArray tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                JSONClass tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override string Value
        {
            get { return string.Empty; }
            set { Set(new JSONData(value)); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONClass tmp = new JSONClass();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
