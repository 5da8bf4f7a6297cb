/*
 * Runs the JsonTool console program inside the test process through its assembly entry point,
 * capturing what it writes to the console. The tests check that GET prints each JSONPath match and
 * SET overwrites each match in the file. Read parses the file with Json.NET and writes it back
 * compactly, so checks don't depend on the tool's formatting.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JsonTests
{
    public class ToolTests
    {
        static string Main(params string[] args)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The argument array goes inside an object[] because Main takes the string[] as
                // its one parameter.
                Assembly.Load("JsonTool").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Puts the console back even if the tool throws.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        static string Read(string file)
        {
            return JToken.Parse(File.ReadAllText(file)).ToString(Formatting.None);
        }

        [Fact]
        public void GetPrintsEachMatch()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"a\":{\"x\":1},\"b\":{\"x\":[2]}}");
            // "$..x" finds both matches: the number 1 on one line, then the array printed
            // indented.
            Assert.Equal("1" + Environment.NewLine + "[\n  2\n]", Main(file, "GET", "$..x").Replace("\r", ""));
        }

        [Fact]
        public void SetReplacesEachMatch()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"a\":{\"x\":1},\"arr\":[1,2,3]}");
            Main(file, "SET", "$.a.x", "\"y\"");
            Assert.Equal("{\"a\":{\"x\":\"y\"},\"arr\":[1,2,3]}", Read(file));
            // "[*]" replaces each of the three elements.
            Main(file, "SET", "$.arr[*]", "{\"z\":0}");
            Assert.Equal("{\"a\":{\"x\":\"y\"},\"arr\":[{\"z\":0},{\"z\":0},{\"z\":0}]}", Read(file));
            // "$" replaces the whole document.
            Main(file, "SET", "$", "[true]");
            Assert.Equal("[true]", Read(file));
        }
    }
}
