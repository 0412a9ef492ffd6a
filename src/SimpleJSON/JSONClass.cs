/*
 * Holds a JSON object as a list of key and value pairs, so lookups scan it in order and output
 * keeps the insertion order. Reading a missing key gives a JSONLazyCreator tied to this object and
 * that key, not null. Writing a key goes through Add, which replaces an existing pair in its
 * place. ToString gives compact text, ToString(prefix) and ToJSON give indented text, and
 * Serialize gives binary.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// An object. Keys keep the order they were added in, and ToString writes "key":"value" with no
    /// spaces.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string aKey)
        {
            for (int i = 0; i < m_Dict.Count; i++)
            {
                if (m_Dict[i].Key == aKey)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Finds the first pair with this key. A missing key such as "id" on an empty object
        /// returns a new JSONLazyCreator(this, "id") each time.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                if (i < 0)
                    return new JSONLazyCreator(this, aKey);
                return m_Dict[i].Value;
            }
            set { Add(aKey, value); }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        /// <summary>
        /// A null or empty key is never looked up and always appended, so several such pairs can
        /// coexist. Any other key is replaced in place: Add("a",1), Add("b",2), Add("a",3) leaves
        /// a:3 before b:2.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            int i = string.IsNullOrEmpty(aKey) ? -1 : IndexOf(aKey);
            if (i < 0)
                m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
            else
                m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Once anything follows the opening brace, the length is over 1, so each pair
                // after the first is preceded by a comma.
                if (tmp.Length > 1)
                    tmp += ",";
                tmp += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Before the first pair tmp is just "{ ", 2 characters, so no comma goes in;
                // afterwards the comma goes at the end of the previous line, before the newline.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }

        public override string ToJSON(int prefix)
        {
            // Indent of (prefix + 1) * 2 spaces: prefix 0 gives 2 spaces and prefix 1 gives 4. The
            // closing brace uses the same indent as the keys.
            string s = new string(' ', (prefix + 1) * 2);
            string tmp = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + s;
                tmp += "\"" + Escape(N.Key) + "\": " + N.Value.ToJSON(prefix + 1);
            }
            tmp += "\n" + s + "}";
            return tmp;
        }

        /// <summary>
        /// Writes the Class tag byte, then the pair count as a 4-byte integer, then for each pair
        /// its key as a BinaryWriter length-prefixed string followed by the value's own Serialize
        /// output. An empty object writes only the tag and a count of 0.
        /// </summary>
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                aWriter.Write(N.Key);
                N.Value.Serialize(aWriter);
            }
        }
    }
}
