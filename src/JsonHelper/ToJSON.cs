/*
 * Turns .NET values into JSON-style text. ToJSON dispatches on the runtime type. Arrays and other
 * collections recurse element by element, numbers and booleans go out bare, and text-like values go
 * in single quotes.
 * [Serializable] types are written as objects through PropsFieldsToJSON, which calls ToJSON again
 * for every public property and field. These two append to the caller's StringBuilder, so one
 * builder collects the whole nested result. DataTableToJSON builds its own array of row objects,
 * with double-quoted keys and values escaped by EscapeJsonString.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

namespace JsonHelper
{
    /// <summary>
    /// to json
    /// </summary>
    public class ToJson
    {
        private ToJson()
        {

        }

        public static void ToJSON(ref StringBuilder sb, object o)
        {
            if (o == null)
            {
                // Null at any depth, including an array element or a property value, becomes the
                // bare word null.
                sb.Append("null");
                return;
            }

            Type t = o.GetType();
            if (o is ICollection)
            {
                //array, or a list or other collection, written as an array of its elements
                Array arr = o as Array ?? new ArrayList((ICollection)o).ToArray();
                sb.Append("[");
                for (int i = 0; i < arr.Length; i++)
                {
                    // Elements recurse, so new int[] { 1, 2 } gives [1,2] and a nested array gives
                    // [[...]].
                    ToJSON(ref sb, arr.GetValue(i));
                    if (i < arr.Length - 1)
                        sb.Append(",");
                }
                sb.Append("]");

            }
            else if (t == typeof(byte))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(sbyte))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(short))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(int))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(long))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(ushort))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(uint))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(ulong))
            {
                sb.Append(o.ToString());
            }
            else if (t == typeof(bool))
            {
                // bool.ToString gives "True" or "False", lowercased here to true and false.
                sb.Append(o.ToString().ToLower());
            }
            else if (t == typeof(double))
            {
                // Cultures with a comma decimal separator print 1,5; the replace turns it into
                // 1.5.
                sb.Append(o.ToString().Replace(",", "."));
            }
            else if (t == typeof(decimal))
            {
                sb.Append(o.ToString().Replace(",", "."));
            }
            else if (t == typeof(float))
            {
                sb.Append(o.ToString().Replace(",", "."));
            }
            else if (t == typeof(string))
            {
                // Backslashes are doubled first, so the backslashes added later for \r, \n and the
                // quote are not doubled again; "it's" becomes 'it\'s'.
                sb.Append("'" + o.ToString().Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\'", "\\\'") + "'");
            }
            else if (t == typeof(char))
            {
                sb.Append("'" + o.ToString().Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\'", "\\\'") + "'");
            }
            else if (t == typeof(Guid) || t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan))
            {
                // Guid, date, time and enum text is quoted without escaping; an enum is written as
                // its ToString text, normally the member name.
                sb.Append("'" + o.ToString() + "'");
            }
            else if (t.IsEnum)
            {
                sb.Append("'" + o.ToString() + "'");
            }
            else if (t.IsSerializable)
            {
                // Primitives, string, Guid, dates, times and enums are also serializable, so they must
                // be tested above; only other [Serializable] types reach this object branch.
                sb.Append("{");
                PropsFieldsToJSON(ref sb, o);
                sb.Append("}");
            }
            else
            {
                // Any remaining type falls back to its ToString text, quoted and escaped like a
                // string.
                sb.Append("'" + o.ToString().Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\'", "\\\'") + "'");
            }
        }

        //把对象的属性和字段转换成json数据并附加到给出的StringBuilder，不含"{"和"}"
        public static void PropsFieldsToJSON(ref StringBuilder sb, object o)
        {
            PropsFieldsToJSON(ref sb, o, false);
        }
        //把对象的属性和字段转换成json数据并附加到给出的StringBuilder，不含"{"和"}"
        public static void PropsFieldsToJSON(ref StringBuilder sb, object o, bool writeSeperator)
        {
            bool Processed = false;
            // GetProperties with no flags returns public properties, static ones included;
            // write-only ones are skipped below.
            System.Reflection.PropertyInfo[] proper = o.GetType().GetProperties();
            for (int i = 0; i < proper.Length; i++)
            {
                //只处理可以读取的属性
                if (!proper[i].CanRead)
                    continue;
                else
                {
                    // A comma goes before every written property but the first, and before the first
                    // too when writeSeperator asks to separate it from the caller's members.
                    if (Processed || writeSeperator) sb.Append(",");
                    Processed = true;
                    sb.Append("'" + proper[i].Name + "':");

                    //由于防止在WWW服务中无权访问属性值，用try catch的方式处理
                    try
                    {
                        // An indexer, called here without index values, throws and is written as
                        // null like any other failing getter, so the rest of the output still gets
                        // written.
                        ToJSON(ref sb, proper[i].GetValue(o, new object[0]));
                    }
                    catch (Exception)
                    {
                        sb.Append("null");
                    }
                }
            }
            System.Reflection.FieldInfo[] fi = o.GetType().GetFields();
            for (int i = 0; i < fi.Length; i++)
            {
                // A comma is needed before the first field when any property was written or the
                // caller asked for a separator.
                if (i == 0 && (Processed || writeSeperator)) sb.Append(",");
                sb.Append("'" + fi[i].Name + "':");
                ToJSON(ref sb, fi[i].GetValue(o));
                if (i < fi.Length - 1)
                    sb.Append(",");
            }
        }
        public static string DataTableToJSON(DataTable table)
        {
            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                jsonBuilder.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    string colName = table.Columns[j].ColumnName;
                    string colType = table.Columns[j].DataType.Name;
                    if (colType == "Int32" || colType == "Int16" || colType == "Decimal")
                    {
                        // Int32, Int16 and Decimal values are quoted as strings and a DBNull gives
                        // an empty string, so a row with Id 5 writes "Id":"5".
                        jsonBuilder.AppendFormat("\"{0}\":\"{1}\"", EscapeJsonString(colName), (row.IsNull(colName) ? "" : row[colName]));
                    }
                    else if (colType == "Boolean")
                    {
                        // Booleans are bare true or false; a DBNull writes null.
                        jsonBuilder.AppendFormat("\"{0}\":{1}", EscapeJsonString(colName), (row.IsNull(colName) ? "null" : (row[colName].ToString().ToLower())));
                    }
                    else
                    {
                        // Convert.ToString turns DBNull into an empty string; other types use
                        // their own ToString, and the result is escaped.
                        jsonBuilder.AppendFormat("\"{0}\":\"{1}\"", EscapeJsonString(colName), EscapeJsonString(Convert.ToString(row[colName])));
                    }

                    if (j < table.Columns.Count - 1)
                        jsonBuilder.Append(",");
                }
                jsonBuilder.Append("}");
                if (i < table.Rows.Count - 1)
                    jsonBuilder.Append(",");
            }
            jsonBuilder.Append("]");

            return jsonBuilder.ToString();
        }

        private static string EscapeJsonString(string s)
        {
            // Null and empty both give an empty string.
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            StringBuilder result = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '"': result.Append("\\\""); break;
                    case '\r': result.Append("\\r"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                            result.AppendFormat("\\u{0:x4}", (int)c);
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
