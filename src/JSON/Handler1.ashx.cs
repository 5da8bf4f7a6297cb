/*
 * Serves one page of the sample people list as JSON. It reads a page index and a page size from
 * the request, sorts every person by PNum, skips index times size rows and takes size rows. It
 * then writes that page and the full count through HtmlJson.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Json
{
    public class Handler1 : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            // Convert.ToInt32 turns a missing parameter into 0, so without pageSize the data array
            // comes back empty.
            var gridPager_Index = Convert.ToInt32(context.Request["pageIndex"]);
            var gridPager_Rows = Convert.ToInt32(context.Request["pageSize"]);
            // The index is zero-based: pageIndex 1 with pageSize 5 gives startNumber 5, which
            // returns PNum 6 to 10.
            var startNumber = gridPager_Rows*gridPager_Index;
            List<People> sourceList;
            int count;
            People p=new People();
            List<People> peopleTable = p.getPeople().OrderBy(M => M.PNum).ToList();

            sourceList = peopleTable.Skip(startNumber).Take(gridPager_Rows).ToList();
            // The count covers all rows, not just this page, so a client can work out the number
            // of pages.
            count = peopleTable.Count();
            
            var jsons = HtmlJson.MiniUiListToJson(sourceList, count, "");
            context.Response.Write(jsons);

        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
