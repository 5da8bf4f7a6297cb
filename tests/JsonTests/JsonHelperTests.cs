/*
 * Tests the JsonHelper library. Parser is checked for reading keys with defaults, for numbers that
 * ignore the thread culture, and for bad text, while Token is checked on a bad escape. Viewer's
 * indented printing, and ToJson writing objects and DataTables, are covered too. A JsonBasePage
 * subclass reads the "json" query parameter when given a fake request. Each test builds its own
 * objects; only the culture test changes shared thread state, and it restores that state in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using JsonHelper;
using Xunit;

namespace JsonTests
{
    public class JsonHelperTests
    {
        [Fact]
        public void ParserReadsTopLevelKeys()
        {
            var parser = new Parser("{\"Name\":\"x\",\"empty\":\"\",\"one\":1,\"zero\":\"0\",\"yes\":\"true\","
                + "\"half\":2.5,\"odd\":3.5,\"when\":\"2024-05-06\",\"n\":null}");
            Assert.NotNull(parser.Parse());
            // Key lookup ignores case, so "NAME" finds "Name".
            Assert.Equal("x", parser.Parse()["NAME"]);
            Assert.Equal("x", parser.GetStringParse("name", "d"));
            // An empty string counts as missing and gives the default.
            Assert.Equal("d", parser.GetStringParse("empty", "d"));
            Assert.Equal("d", parser.GetStringParse("missing", "d"));
            Assert.True(parser.GetBooleanParse("one", false));
            // The string "0" reads as false, while the number 1 and the string "true" read as
            // true.
            Assert.False(parser.GetBooleanParse("zero", true));
            Assert.True(parser.GetBooleanParse("yes", false));
            // A null value falls back to the default, here true.
            Assert.True(parser.GetBooleanParse("n", true));
            // Fractions round half to even: 2.5 gives 2 and 3.5 gives 4.
            Assert.Equal(2, parser.GetIntParse("half", 0));
            Assert.Equal(4, parser.GetIntParse("odd", 0));
            Assert.Equal(7, parser.GetIntParse("missing", 7));
            Assert.Equal(new DateTime(2024, 5, 6), parser.GetDateTimeParse("when", DateTime.MinValue));
        }

        [Fact]
        public void NumbersUseAPointInAnyCulture()
        {
            // The culture is saved so the finally block can put it back for later tests on this
            // thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes 2.5 as "2,5", so this checks that reading and printing still
            // use a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var parser = new Parser("{\"a\":2.5}");
                Assert.Equal(2.5, parser.GetParse("a"));
                // Carriage returns are stripped so the comparison holds for either newline form.
                Assert.Equal("{\n  \"a\" : 2.5\n}\n", Viewer.show(parser.Parse()).Replace("\r", ""));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TextThatCannotBeReadFails()
        {
            // "\x" is not a valid JSON escape, so the token is an Error.
            var token = new Token("\"\\x\"");
            Assert.Equal(Token.Types.Error, token.Type);
            // An error token's Next is itself, so reading stops there rather than moving on.
            Assert.Same(token, token.Next);
            // An error inside an object makes the whole Parse return null.
            Assert.Null(new Parser("{\"a\":\"\\x\"}").Parse());

            // Leftover text fails Parse(), but the Get methods still read what was parsed.
            var leftover = new Parser("{\"a\":1}x");
            Assert.Null(leftover.Parse());
            // The pair read before the leftover "x" can still be fetched.
            Assert.Equal(1, leftover.GetIntParse("a", 0));
        }

        [Fact]
        public void ViewerShowsTheTree()
        {
            var parser = new Parser("{\"a\":[1.5,{\"b\":null},[],{},\"s\",true]}");
            Assert.Equal("{\n  \"a\" : [\n    1.5,\n    {\n      \"b\" : null\n    },\n    [],\n    {},\n    \"s\",\n    true\n  ]\n}\n",
                Viewer.show(parser.Parse()).Replace("\r", ""));
            Assert.Equal("{}\n", Viewer.show(new Parser("{}").Parse()).Replace("\r", ""));
            // A top-level array is not printed as a tree.
            Assert.Equal("Invalid object.\n", Viewer.show(new Parser("[1]").Parse()).Replace("\r", ""));
        }

        /// <summary>
        /// Mixes a property, an array field and a TimeSpan field, so the test shows that ToJSON
        /// writes both properties and fields.
        /// </summary>
        [Serializable]
        public class Item
        {
            public string Name { get; set; }
            public int[] Values;
            public TimeSpan Took;
        }

        [Fact]
        public void ToJsonWritesValues()
        {
            var sb = new StringBuilder();
            ToJson.ToJSON(ref sb, new object[] { 1, 2.5, "it's", null, false, new Item { Name = "a\\b", Values = new[] { 1, 2 }, Took = TimeSpan.FromMinutes(90) }, new List<int> { 3 } });
            // Strings use single quotes with a backslash before quotes and backslashes, null and
            // false are lower case, and 90 minutes is written as the TimeSpan text "01:30:00".
            Assert.Equal("[1,2.5,'it\\'s',null,false,{'Name':'a\\\\b','Values':[1,2],'Took':'01:30:00'},[3]]", sb.ToString());
        }

        [Fact]
        public void DataTableToJsonWritesRows()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Ok", typeof(bool));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(5, true, "a\"b\n<");
            table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
            Assert.Equal("[{\"Id\":\"5\",\"Ok\":true,\"Name\":\"a\\\"b\\n\\u003c\"},{\"Id\":\"\",\"Ok\":null,\"Name\":\"\"}]",
                ToJson.DataTableToJSON(table));
        }

        class Page : JsonBasePage
        {
            public string Seen;

            /// <summary>
            /// Records what the base page parsed, then logs in for "login" or answers with Push for
            /// any other Ajax call.
            /// </summary>
            protected override void OnLoad(EventArgs e)
            {
                // base.OnLoad has to run first; the expected Seen values show that it fills
                // IsAjax, Act and Json from the query.
                base.OnLoad(e);
                Seen = IsAjax + " " + Act + " " + Json.GetIntParse("n", -1);
                if (Act == "login")
                {
                    UserIsLogin();
                }
                else if (IsAjax)
                {
                    Push();
                }
            }
        }

        /// <summary>
        /// Runs the page against a fake request with the given query string and returns everything
        /// written to the response.
        /// </summary>
        static string Run(Page page, string query)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("p.aspx", "http://localhost/p.aspx", query), new HttpResponse(output));
            // An identity with an empty name is not authenticated; with it the login call at the
            // end answers "loginbad".
            context.User = new GenericPrincipal(new GenericIdentity(""), null);
            page.ProcessRequest(context);
            return output.ToString();
        }

        [Fact]
        public void PageAnswersTheJsonParameter()
        {
            var page = new Page();
            // "PUSH" is seen as "push", n reads as 3, and Push writes "null".
            Assert.Equal("null", Run(page, "json=" + HttpUtility.UrlEncode("{\"Act\":\"PUSH\",\"n\":3}")));
            Assert.Equal("True push 3", page.Seen);

            page = new Page();
            // Without a json parameter IsAjax is false, Act is empty, n falls back to -1, and
            // nothing is written.
            Assert.Equal("", Run(page, "other=1"));
            Assert.Equal("False  -1", page.Seen);

            // The lower-case key "act" is read as Act too.
            Assert.Equal("loginbad", Run(new Page(), "json=" + HttpUtility.UrlEncode("{\"act\":\"login\"}")));
        }
    }
}
