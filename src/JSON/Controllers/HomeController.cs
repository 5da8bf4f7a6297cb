/*
 * Returns a fixed list of five scores, 10 to 100000 rising by factors of ten, as JSON from Index,
 * and renders the About view.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using JSON.Models;

namespace JSON.Controllers
{
    public class HomeController : Controller
    {
        public JsonResult Index()
        {
            var scoreone = new ScoreClass { Score = 10 };
            var scoretwo = new ScoreClass { Score = 100 };
            var scorethree = new ScoreClass { Score = 1000 };
            var scorefour = new ScoreClass { Score = 10000 };
            var scorefive = new ScoreClass { Score = 100000 };

            var table = new List<ScoreClass>();
            table.Add(scoreone);
            table.Add(scoretwo);
            table.Add(scorethree);
            table.Add(scorefour);
            table.Add(scorefive);

            // Json results refuse GET requests unless AllowGet is passed; the list serializes as
            // an array such as [{"Score":10},...].
            return Json(table, JsonRequestBehavior.AllowGet);
        }

        public ActionResult About()
        {
            return View();
        }
    }
}
