/*
 * Splits JSON text one token at a time. Each Token matches a single keyword, quoted string, number
 * or symbol at the front of its input and keeps the rest as Tail. Next builds the following token
 * from that tail, so the parser walks the text as a chain of short-lived objects. Text that
 * matches none of the forms makes an Error token, whose Next returns itself, so a failed lexing
 * stays failed.
 */
using System;
using System.Text.RegularExpressions;

namespace JsonHelper
{
    /// <summary>
    /// Json解析token
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Inside a literal, a backslash followed by anything not listed here cannot match, so a
        /// string such as "\x" makes the token an Error.
        /// </summary>
        private const string REGEX_ESCAPE = @"\\""|\\/|\\\\|\\b|\\f|\\n|\\r|\\t|\\u(?<unicode>[0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F])";
        private const string REGEX_KEYWORD = @"false|null|true";
        private const string REGEX_NUMBER = @"-?(?:0|[0-9]+)(?:\.[0-9]+)?(?:(?:e|E)(?:-|\+)?[0-9]+)?";
        private const string REGEX_SYMBOL = @"{|}|:|,|\[|\]";

        private static Regex regex;

        static Token()
        {
            // Whitespace around the token is dropped, and Singleline lets the tail group take
            // newlines so the whole remainder is kept. Alternatives are tried in order, so "nullx"
            // gives keyword "null" with tail "x".
            regex = new Regex(
                string.Format(@"^\s*(?:(?<keyword>{0})|""(?<literal>(?:[^""\\]|{1})*)""|(?<number>{2})|(?<symbol>{3}))\s*(?<tail>.*)$", REGEX_KEYWORD, REGEX_ESCAPE, REGEX_NUMBER, REGEX_SYMBOL),
                RegexOptions.Compiled | RegexOptions.Singleline);
        }

        private Token.Types type;
        private string tail;
        private string value;

        /// <summary>
        /// Token类型
        /// </summary>
        public enum Types
        {
            Error,
            Keyword,
            Literal,
            Number,
            Symbol
        }

        /// <summary>
        /// 转意处理
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private static string OnUnescapeLiteral(Match m)
        {
            if (m == null)
            {
                throw new ArgumentNullException("m");
            }

            if (!m.Success)
            {
                throw new ArgumentException("invalid Match");
            }

            switch (m.Value)
            {
                case @"\""":
                    return "\"";

                case @"\/":
                    return "/";

                case @"\\":
                    return "\\";

                case @"\b":
                    return "\b";

                case @"\f":
                    return "\f";

                case @"\n":
                    return "\n";

                case @"\r":
                    return "\r";

                case @"\t":
                    return "\t";

                default:
                    Group group = m.Groups["unicode"];

                    if (group == null || !group.Success)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return new string(new char[] { (char)int.Parse(group.Value, System.Globalization.NumberStyles.HexNumber) });
                    }
            }
        }

        public Token Next
        {
            get
            {
                // Each call builds a new Token from the tail, so reading Next twice lexes the same
                // text twice.
                return this.type != Types.Error ? new Token(this.tail) : this;
            }
        }

        public string Tail
        {
            get
            {
                return this.tail;
            }
        }

        public Types Type
        {
            get
            {
                return this.type;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
        }

        public Token(string s)
        {
            // Starts as Error with the whole input as its tail. A null, empty or whitespace-only
            // input stays that way.
            this.type = Types.Error;
            this.tail = s;
            this.value = null;

            if (s != null)
            {
                Match match = regex.Match(s);
                if (match.Success)
                {
                    Group group;

                    if (((group = match.Groups["keyword"]) != null) && group.Success)
                    {
                        this.type = Types.Keyword;
                        this.value = group.Value;
                    }
                    else if (((group = match.Groups["literal"]) != null) && group.Success)
                    {
                        this.type = Types.Literal;
                        // Escapes are replaced after matching, so Value holds the decoded text
                        // without the surrounding quotes.
                        this.value = Regex.Replace(group.Value, REGEX_ESCAPE, new MatchEvaluator(Token.OnUnescapeLiteral));
                    }
                    else if (((group = match.Groups["number"]) != null) && group.Success)
                    {
                        this.type = Types.Number;
                        this.value = group.Value;
                    }
                    else if (((group = match.Groups["symbol"]) != null) && group.Success)
                    {
                        this.type = Types.Symbol;
                        this.value = group.Value;
                    }

                    this.tail = match.Groups["tail"] != null && (group = match.Groups["tail"]).Success ? group.Value : string.Empty;
                }
            }
        }
    }
}
