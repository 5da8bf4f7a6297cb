/*
 * Builds the paged JSON text by hand as {"total":n,"data":[...]}, with each person's PNum, PName
 * and PAge written as quoted strings. The total is passed in, so it can be larger than the number
 * of rows written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Json
{
    public class HtmlJson
    {
        public static string MiniUiListToJson(IEnumerable<People> peoplesInfo, int total, string paramMaxMinAvg)
    {
        var columnKeyValues = new StringBuilder();
        columnKeyValues.Append("{\"total\":" + total + ",\"data\":");
        columnKeyValues.Append("[");
        foreach (var peopleInfo in peoplesInfo)
        {
            columnKeyValues.Append("{");
            columnKeyValues.Append("\"PNum\":\"" + peopleInfo.PNum + "\"");
            columnKeyValues.Append(",");
            columnKeyValues.Append("\"PName\":\"" + peopleInfo.PName + "\"");
            columnKeyValues.Append(",");
            columnKeyValues.Append("\"PAge\":\"" + peopleInfo.PAge + "\"");
            columnKeyValues.Append("}");

            // A comma follows every object except the one equal to the sequence's last element, so
            // objects are comma-separated and an empty sequence gives "data":[].
            if (peopleInfo != peoplesInfo.Last())
            {
                columnKeyValues.Append(",");
            }
        }
        columnKeyValues.Append("]}");

        return columnKeyValues.ToString();

    }
    }

    
}
