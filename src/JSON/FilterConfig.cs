/*
 * Registers HandleErrorAttribute globally, so unhandled exceptions in every MVC action go through
 * its error handling.
 */
using System.Web;
using System.Web.Mvc;

namespace JSON
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
