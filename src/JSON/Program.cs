/*
 * Reads a JSON file, selects tokens with a JSONPath expression through Json.NET's SelectTokens,
 * and either prints them or replaces each with a new value and writes the document back to the
 * same file. Arguments are file path, method, expression and, for SET, the new value as JSON text.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
namespace Json
{
    class Program
    {
        static void Main(string[] args)
        {
            var filePath = args[0];
            var methodName = args[1];
            var expression = args[2];

            var token = JToken.Parse(File.ReadAllText(filePath));

            // Taken whole first, since SET changes the arrays that a lazy selection walks.
            var tokens = token.SelectTokens(expression).ToList();
            switch (methodName)
            {
                case "GET":
                    // A newline is written only between matches, so three matches print as three
                    // lines with no trailing newline.
                    bool written = false;
                    foreach (var t in tokens)
                    {
                        if (written)
                            Console.WriteLine();
                        else written = true;
                        Console.Write(t);
                    }
                    break;
                case "SET":
                    var newValue = JToken.Parse(args[3]);
                    foreach (JToken t in tokens)
                    {
                        var parent = t.Parent;
                        if (parent is JProperty property)
                        {
                            property.Value = newValue;
                        }
                        else if (parent is JArray arr)
                        {
                            // The token's position in its parent array is looked up so that slot
                            // can be overwritten in place.
                            var index = arr.IndexOf(t);
                            arr[index] = newValue;
                        }
                        else if (parent is null)
                        {
                            // root item
                            token = newValue;
                        } else
                        {
                            throw new Exception("Unexpected parent type: " + parent.GetType().FullName);
                        }
                    }
                    // The root variable is what gets saved, so a root replacement is written too.
                    File.WriteAllText(filePath, token.ToString());
                    break;
                // Any other method name exits without writing the file.
                default:
                    return;
            }
        }
    }
}
