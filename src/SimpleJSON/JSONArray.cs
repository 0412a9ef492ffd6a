/*
 * Holds an ordered list of child JSONNode values and gives arrays the shared node API. Integer
 * indexing reads and writes positions in the list, while string-key access and Add ignore the key
 * and append. Reads that miss return a JSONLazyCreator tied to this array rather than null. Three
 * text renderings and a binary serializer walk the children in list order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray()
        {
        }

        public override JSONNode this[int aIndex] 
        {
			get 
			{
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set 
			{
				// Any out-of-range index, negative included, appends instead of throwing: setting
				// index 5 on a two-element list stores the value at index 2.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
        }

        public override JSONNode this[string aKey] 
        {
			get { return new JSONLazyCreator(this); }
			set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }
		
		public override JSONNode Remove(int aIndex) 
		{
			if (aIndex < 0 || aIndex >= m_List.Count) 
				return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
		}
		
        /// <summary>
        /// Returns the argument whether or not it was found in the list.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode) 
        {
            m_List.Remove(aNode);
			return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach(JSONNode N in m_List)
                    yield return N;
            }
        }
		public IEnumerator GetEnumerator()
		{
			foreach(JSONNode N in m_List)
				yield return N;
		}

        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // The text starts as "[ " (length 2), so a separator is added only once the first
                // element has been written.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // "[ " is 3 characters or fewer before the first element, so the first child gets
                // no comma and every later child does.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }

		public override string ToJSON(int prefix)
		{
			// Indentation is (prefix + 1) * 2 spaces, so prefix 0 gives 2 spaces and each nesting
			// level adds 2 more.
			string s = new string(' ', (prefix + 1) * 2);
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
				tmp += "\n" + s;
                tmp += N.ToJSON(prefix + 1);

            }
            tmp += "\n" + s + "]";
            return tmp;
		}

        public override void Serialize (System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // The child count is written as a 4-byte int before the children, so a reader knows
            // how many nodes follow.
            aWriter.Write(m_List.Count);
            for(int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }

    } // End of JSONArray
}
