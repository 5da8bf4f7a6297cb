/*
 * Pretty-prints a parsed Hashtable/ArrayList tree as indented JSON-like text, two spaces per
 * level. show_object and show_array call each other. The caller has already written the indent or
 * key, so each call opens its bracket on the current line and closes it at its own level. The
 * closing bracket is followed by tail, which is the comma owed to the parent or is empty. Keys
 * come out in Hashtable enumeration order, not input order.
 */
using System.Collections;
using System.IO;
using System.Text;

namespace JsonHelper
{
    /// <summary>
    /// Json转换类
    /// </summary>
    public class Viewer
    {
        private static void show_array(TextWriter writer, ArrayList array, int level, string tail)
        {
            string prefix = string.Empty.PadLeft(level * 2);

            if (array == null)
            {
                writer.WriteLine("{0}null{1}", prefix, tail);
            }
            else if (array.Count > 0)
            {
                int count = 0;

                writer.WriteLine("[");

                foreach (object it in array)
                {
                    count++;
                    // The last element gets no comma; a nested collection receives the comma as
                    // its tail instead.
                    string comma = (count < array.Count ? "," : string.Empty);
                    // Only null, bool, double, string, ArrayList and Hashtable are printed; an
                    // element of any other type writes nothing.
                    if (it == null)
                    {
                        writer.WriteLine("{0}  null{1}", prefix, comma);
                    }
                    else if (it is bool || it is double)
                    {
                        writer.WriteLine("{0}  {1}{2}", prefix, it is bool ? it.ToString().ToLower() : it, comma);
                    }
                    else if (it is ArrayList)
                    {
                        writer.Write(string.Empty.PadLeft((level + 1) * 2));
                        show_array(writer, it as ArrayList, level + 1, comma);
                    }
                    else if (it is Hashtable)
                    {
                        writer.Write(string.Empty.PadLeft((level + 1) * 2));
                        show_object(writer, it as Hashtable, level + 1, comma);
                    }
                    else if (it is string)
                    {
                        // Strings go between quotes exactly as they are, with no escaping.
                        writer.WriteLine("{0}  \"{1}\"{2}", prefix, it, comma);
                    }
                }

                writer.WriteLine("{0}]{1}", prefix, tail);
            }
            else
            {
                // An empty array prints inline as "[]" with no indent, since the caller's line is
                // still open.
                writer.WriteLine("[]{0}", tail);
            }
        }

        private static void show_object(TextWriter writer, Hashtable hashtable, int level, string tail)
        {
            string prefix = string.Empty.PadLeft(level * 2);

            if (hashtable == null)
            {
                // A null object prints without indent, unlike a null array, which writes its
                // prefix.
                writer.WriteLine("null{0}", tail);
            }
            else if (hashtable.Keys.Count > 0)
            {
                int count = 0;

                writer.WriteLine("{");

                foreach (DictionaryEntry it in hashtable)
                {
                    count++;
                    string comma = (count < hashtable.Keys.Count ? "," : string.Empty);
                    if (it.Value == null)
                    {
                        writer.WriteLine("{0}  \"{1}\" : null{2}", prefix, it.Key, comma);
                    }
                    else if (it.Value is bool || it.Value is double)
                    {
                        writer.WriteLine("{0}  \"{1}\" : {2}{3}", prefix, it.Key, it.Value is bool ? it.Value.ToString().ToLower() : it.Value, comma);
                    }
                    else if (it.Value is ArrayList)
                    {
                        writer.Write("{0}  \"{1}\" : ", prefix, it.Key);
                        show_array(writer, it.Value as ArrayList, level + 1, comma);
                    }
                    else if (it.Value is Hashtable)
                    {
                        writer.Write("{0}  \"{1}\" : ", prefix, it.Key);
                        show_object(writer, it.Value as Hashtable, level + 1, comma);
                    }
                    else if (it.Value is string)
                    {
                        writer.WriteLine("{0}  \"{1}\" : \"{2}\"{3}", prefix, it.Key, it.Value, comma);
                    }
                }

                // The doubled brace is a format escape, so with prefix "  " and tail "," this
                // writes "  },".
                writer.WriteLine("{0}}}{1}", prefix, tail);
            }
            else
            {
                // The doubled braces are format escapes, giving "{}" followed by the tail.
                writer.WriteLine("{{}}{0}", tail);
            }
        }

        public static string show(Hashtable hashtable)
        {
            StringBuilder sb = new StringBuilder();

            // The invariant culture prints doubles with a point, as JSON writes them.
            using (StringWriter writer = new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture))
            {
                if (hashtable != null)
                {
                    // Level 0 and an empty tail make the top object start unindented and end with
                    // no comma.
                    show_object(writer, hashtable, 0, string.Empty);
                }
                else
                {
                    // Only a null table reaches here, for example one left by a failed parse.
                    writer.WriteLine("Invalid object.");
                }
            }

            return sb.ToString();
        }
    }
}
