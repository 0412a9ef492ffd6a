/*
 * Gives every node kind do-nothing defaults for indexing, adding, removing and writing, so a node
 * kind that lacks them yields null, empty text or zero instead of throwing. The same class holds
 * the string conversions, reference equality, the escaping used by the writers, and a
 * recursive-descent parser. The parser passes one index by ref through ParseValue, ParseString,
 * SkipSpace and Expect. Each helper advances the index past what it consumed, so after any call it
 * points at the first unread character.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Base of every node. Every value is kept as text, so AsInt and AsLong read 0 from text that
    /// is not a whole number.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return string.Empty; } set { } }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        /// <summary>
        /// Appending goes to the keyed Add with an empty key, so a subclass that overrides only the
        /// keyed Add receives both kinds of call.
        /// </summary>
        public virtual void Add(JSONNode aItem)
        {
            Add(string.Empty, aItem);
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "JSONNode";
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual string ToJSON(int prefix)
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
                int v = 0;
                // TryParse leaves v at 0 on failure. NumberStyles.Integer allows surrounding white
                // space and a sign but no point or exponent, so "2.5" and "1e3" read as 0. The
                // invariant culture keeps the result independent of the machine's locale.
                int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
                return v;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual long AsLong
        {
            get
            {
                long v = 0;
                // Same rules as AsInt over 64 bits: "3000000000" overflows AsInt and gives 0
                // there, but gives 3000000000 here.
                long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
                return v;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        /// <summary>
        /// A null node converts to null and any other node to its Value, so a node kind without a
        /// value gives empty text.
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            return (d == null) ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            // A missing key gives a JSONLazyCreator, which compares equal to null.
            if (b == null && a is JSONLazyCreator)
                return true;
            // Otherwise only identity counts, so two separate leaves that both hold "5" compare
            // unequal.
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Unlike ==, Equals does not treat a JSONLazyCreator as equal to null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static string Escape(string aText)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in aText ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u" + ((int)c).ToString("x4"));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads objects, arrays, strings and bare tokens (numbers, true, false, null), each token
        /// kept as its text. Returns null for empty text and throws on text that is not JSON.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            // Leading white space is skipped first, so text made only of white space also returns
            // null.
            int i = 0;
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length)
                return null;
            JSONNode result = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            // Only white space may follow the single root value. For "{} x" the object ends at
            // index 2, the skip stops at 3 on 'x', and this throws naming index 3.
            if (i < aJSON.Length)
                throw new FormatException("JSON Parse: unexpected text at " + i);
            return result;
        }

        static void SkipSpace(string aJSON, ref int i)
        {
            while (i < aJSON.Length && char.IsWhiteSpace(aJSON[i]))
                i++;
        }

        static void Expect(string aJSON, ref int i, char c)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length || aJSON[i] != c)
                throw new FormatException("JSON Parse: '" + c + "' expected at " + i);
            i++;
        }

        static JSONNode ParseValue(string aJSON, ref int i)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length)
                throw new FormatException("JSON Parse: value expected at " + i);
            char c = aJSON[i];
            if (c == '{')
            {
                JSONClass node = new JSONClass();
                i++;
                SkipSpace(aJSON, ref i);
                // The empty object needs this check because the loop below always reads a key
                // first and would throw on "{}".
                if (i < aJSON.Length && aJSON[i] == '}')
                {
                    i++;
                    return node;
                }
                while (true)
                {
                    SkipSpace(aJSON, ref i);
                    // Keys must be quoted: in {a:1} ParseString finds 'a' at index 1 and throws.
                    string key = ParseString(aJSON, ref i);
                    Expect(aJSON, ref i, ':');
                    node.Add(key, ParseValue(aJSON, ref i));
                    SkipSpace(aJSON, ref i);
                    // A comma loops back for another member, so {"a":1,} throws when the loop then
                    // expects a key at the closing brace.
                    if (i < aJSON.Length && aJSON[i] == ',')
                    {
                        i++;
                        continue;
                    }
                    Expect(aJSON, ref i, '}');
                    return node;
                }
            }
            if (c == '[')
            {
                JSONArray node = new JSONArray();
                i++;
                SkipSpace(aJSON, ref i);
                if (i < aJSON.Length && aJSON[i] == ']')
                {
                    i++;
                    return node;
                }
                while (true)
                {
                    node.Add(ParseValue(aJSON, ref i));
                    SkipSpace(aJSON, ref i);
                    // Likewise [1,] throws in ParseValue, which finds no token character at the
                    // ']'.
                    if (i < aJSON.Length && aJSON[i] == ',')
                    {
                        i++;
                        continue;
                    }
                    Expect(aJSON, ref i, ']');
                    return node;
                }
            }
            if (c == '"')
                return new JSONData(ParseString(aJSON, ref i));

            int start = i;
            // Any other value is read as a bare token, the longest run of letters, digits, '-',
            // '+' and '.'. So 12, -3.5e+2, true and null are each kept as a leaf holding exactly
            // that text, and null becomes a leaf rather than a C# null.
            while (i < aJSON.Length && (char.IsLetterOrDigit(aJSON[i]) || aJSON[i] == '-' || aJSON[i] == '+' || aJSON[i] == '.'))
                i++;
            if (i == start)
                throw new FormatException("JSON Parse: unexpected '" + c + "' at " + i);
            return new JSONData(aJSON.Substring(start, i - start));
        }

        static string ParseString(string aJSON, ref int i)
        {
            if (i >= aJSON.Length || aJSON[i] != '"')
                throw new FormatException("JSON Parse: string expected at " + i);
            i++;
            StringBuilder result = new StringBuilder();
            while (i < aJSON.Length && aJSON[i] != '"')
            {
                char c = aJSON[i++];
                if (c != '\\')
                {
                    result.Append(c);
                    continue;
                }
                // A backslash as the last character ends the loop, and the check after the loop
                // then throws as an unterminated string.
                if (i >= aJSON.Length)
                    break;
                // Any other escaped character stands for itself, which covers \" and \\ and \/, so
                // \x gives plain x.
                char e = aJSON[i++];
                switch (e)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'u':
                        result.Append((char)int.Parse(aJSON.Substring(i, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: result.Append(e); break;
                }
            }
            if (i >= aJSON.Length)
                throw new FormatException("JSON Parse: unterminated string");
            i++;
            return result.ToString();
        }
    }
}
