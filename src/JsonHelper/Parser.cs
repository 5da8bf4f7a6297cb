/*
 * Turns a JSON object string into a case-insensitive Hashtable tree and reads typed values from
 * its top-level keys. Parsing is recursive descent over a chain of Token objects. The token field
 * always holds the last consumed token, each parse_ method first steps to token.Next, and on
 * failure it puts the old token back and returns null. Objects become Hashtable, arrays ArrayList,
 * strings string, numbers double and true/false bool. JSON null travels as Undefined while
 * parsing, because null already means failure. The constructor parses at once, and the Get methods
 * read the stored top-level table. Parse() parses again from the start.
 */
using System;
using System.Collections;

namespace JsonHelper
{
    /// <summary>
    /// Marker for JSON null, so parse_value can tell a null value from a failed parse. It is
    /// swapped for null before being stored.
    /// </summary>
    internal class Undefined { }

    public class Parser
    {
        private Token token;
        private Token start;
        System.Collections.Hashtable tempHashtable;

        private System.Collections.ArrayList parse_array()
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            Token old = this.token;
            this.token = this.token.Next;

            if (this.token.Type != Token.Types.Symbol || this.token.Value != "[")
            {
                this.token = old;
                return null;
            }

            while (true)
            {
                object value = this.parse_value();
                // Steps past the value. When the first element failed, as in "[]", this instead
                // moves onto the closing bracket, so an empty array still passes the check below.
                this.token = this.token.Next;
                if (value == null)
                {
                    break;
                }

                // 如果是Undefined 则为null
                list.Add(value is Undefined ? null : value);
                if (this.token.Type != Token.Types.Symbol || this.token.Value != ",")
                {
                    break;
                }
            }

            if (this.token.Type != Token.Types.Symbol || this.token.Value != "]")
            {
                this.token = old;
                return null;
            }

            return list;
        }

        private System.Collections.Hashtable parse_object()
        {
            // Keys compare case-insensitively, so GetParse("ACT") finds "act". A repeated key
            // keeps its last value.
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable(System.Collections.CaseInsensitiveHashCodeProvider.DefaultInvariant, System.Collections.CaseInsensitiveComparer.DefaultInvariant);
            Token old = this.token;
            this.token = this.token.Next;

            if (this.token.Type != Token.Types.Symbol || this.token.Value != "{")
            {
                this.token = old;
                return null;
            }

            while (true)
            {
                this.token = this.token.Next;

                // Only a quoted string can be a key. For "{}" the loop breaks here with the
                // current token already on "}", which the check below accepts.
                if (this.token.Type != Token.Types.Literal)
                {
                    break;
                }

                string key = this.token.Value;
                this.token = this.token.Next;

                if (this.token.Type != Token.Types.Symbol || this.token.Value != ":")
                {
                    this.token = old;
                    return null;
                }

                object value = this.parse_value();
                if (value == null)
                {
                    this.token = old;
                    return null;
                }

                // 如果是Undefined 则为null
                hashtable[key] = value is Undefined ? null : value;
                this.token = this.token.Next;

                if (this.token.Type != Token.Types.Symbol || this.token.Value != ",")
                {
                    break;
                }
            }

            if (this.token.Type != Token.Types.Symbol || this.token.Value != "}")
            {
                this.token = old;
                return null;
            }

            return hashtable;
        }

        private object parse_value()
        {
            Token old = this.token;
            this.token = this.token.Next;

            if (this.token.Type == Token.Types.Keyword)
            {
                if (this.token.Value == "false")
                {
                    return false;
                }
                else if (this.token.Value == "null")
                {
                    return new Undefined();
                }
                else if (this.token.Value == "true")
                {
                    return true;
                }
            }
            else if (this.token.Type == Token.Types.Literal)
            {
                return this.token.Value;
            }
            else if (this.token.Type == Token.Types.Number)
            {
                // Every number, integer or not, becomes a double, parsed with the invariant culture,
                // since JSON numbers always use a point.
                return Double.Parse(this.token.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Not a scalar: rewind so that parse_object and parse_array each take their own first
            // step onto the bracket.
            this.token = old;
            object result = this.parse_object();
            if (result != null)
            {
                return result;
            }

            result = this.parse_array();
            if (result != null)
            {
                return result;
            }

            return null;
        }

        public Parser(string s)
        {
            //由于语法分析的原因 故需要加上 ":"
            start = new Token(":" + s);
            this.Parse();
        }

        /// <summary>
        /// 解析JSON
        /// </summary>
        /// <returns></returns>
        public Hashtable Parse()
        {
            // Each call starts again from the first token, so Parse() may be called after the
            // constructor's own parse.
            this.token = start;
            tempHashtable = this.parse_object();
            // Null is returned on a token error or on leftover text after the closing brace, as in
            // "{}x". tempHashtable still keeps what parse_object built, and the Get methods read
            // that.
            return this.token.Type == Token.Types.Error || this.token.Tail != string.Empty ? null : tempHashtable;
        }

        public object GetParse(string key)
        {
            if (tempHashtable != null)
            {
                if (tempHashtable.ContainsKey(key))
                {
                    return tempHashtable[key];
                }
            }
            return null;
        }

        public string GetStringParse(string key, string returnValue)
        {
            if (tempHashtable != null)
            {
                if (tempHashtable.ContainsKey(key))
                {
                    string result = Convert.ToString(tempHashtable[key]);
                    // An empty string or a null value counts as missing and gives the default.
                    return result == "" ? returnValue : result;
                }
            }
            return returnValue;
        }

        public DateTime GetDateTimeParse(string key, DateTime returnValue)
        {
            object value = this.GetParse(key);
            return value == null ? returnValue : Convert.ToDateTime(value);
        }

        public bool GetBooleanParse(string key, bool returnValue)
        {
            object value = this.GetParse(key);
            if (value == null)
            {
                return returnValue;
            }
            else
            {
                // A number 1 parsed as a double prints as "1", so the numbers 1 and 0 map here
                // just like the strings "1" and "0". Other values go to Convert.ToBoolean, where
                // "true" or 2.0 gives true.
                if (value.ToString() == "1")
                {
                    return true;
                }
                else if (value.ToString() == "0")
                {
                    return false;
                }
                else
                {
                    return Convert.ToBoolean(value);
                }
            }
        }

        public int GetIntParse(string key, int returnValue)
        {
            object value = this.GetParse(key);
            // Convert.ToInt32 rounds a double to the nearest even integer on a tie, so 2.5 gives 2
            // and 3.5 gives 4. A numeric string such as "12" is also accepted.
            return value == null ? returnValue : Convert.ToInt32(value);
        }
    }
}
