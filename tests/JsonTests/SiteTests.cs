/*
 * Tests the MVC site in two ways. HomeController, Handler1 and the global error filter are called
 * directly with hand-built contexts. The rest send real HTTP requests to a running site, on the
 * port in the PORT variable or 8080. The Scores constant is the JSON the home page and the Web API
 * should both return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Json;
using JSON;
using JSON.Controllers;
using JSON.Models;
using Xunit;

namespace JsonTests
{
    public class SiteTests
    {
        /// <summary>
        /// The same five scores that HomeController.Index returns.
        /// </summary>
        const string Scores = "[{\"Score\":10},{\"Score\":100},{\"Score\":1000},{\"Score\":10000},{\"Score\":100000}]";

        [Fact]
        public void HomeIndexGivesTheScores()
        {
            var result = new HomeController().Index();
            // JsonResult refuses GET requests unless AllowGet is set.
            Assert.Equal(JsonRequestBehavior.AllowGet, result.JsonRequestBehavior);
            Assert.Equal(new[] { 10, 100, 1000, 10000, 100000 }, ((IEnumerable<ScoreClass>)result.Data).Select(s => s.Score));
        }

        [Fact]
        public void Handler1GivesOnePage()
        {
            var output = new StringWriter();
            // Pages count from zero: pageIndex 1 with size 5 skips 1×5 = 5 people and returns
            // numbers 6 to 10 of the 14.
            var request = new HttpRequest("Handler1.ashx", "http://localhost/Handler1.ashx", "pageIndex=1&pageSize=5");
            new Handler1().ProcessRequest(new HttpContext(request, new HttpResponse(output)));
            Assert.Equal("{\"total\":14,\"data\":[{\"PNum\":\"6\",\"PName\":\"jake6\",\"PAge\":\"Age6\"},"
                + "{\"PNum\":\"7\",\"PName\":\"jake7\",\"PAge\":\"Age7\"},{\"PNum\":\"8\",\"PName\":\"jake8\",\"PAge\":\"Age8\"},"
                + "{\"PNum\":\"9\",\"PName\":\"jake9\",\"PAge\":\"Age9\"},{\"PNum\":\"10\",\"PName\":\"jake10\",\"PAge\":\"Age10\"}]}",
                output.ToString());
        }

        /// <summary>
        /// Forces custom errors on, so the filter takes that path whatever the test host's
        /// configuration is.
        /// </summary>
        class CustomErrorsOn : HttpContextWrapper
        {
            public CustomErrorsOn(HttpContext context) : base(context) { }
            public override bool IsCustomErrorEnabled { get { return true; } }
        }

        [Fact]
        public void GlobalFilterRendersTheErrorView()
        {
            // A fresh collection holds only what FilterConfig adds, and Single() below requires
            // exactly one filter.
            var filters = new GlobalFilterCollection();
            FilterConfig.RegisterGlobalFilters(filters);
            var http = new CustomErrorsOn(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter())));
            var route = new RouteData();
            route.Values["controller"] = "Home";
            route.Values["action"] = "About";
            var context = new ExceptionContext(new ControllerContext(http, route, new HomeController()), new InvalidOperationException());
            ((IExceptionFilter)filters.Single().Instance).OnException(context);
            Assert.Equal("Error", Assert.IsType<ViewResult>(context.Result).ViewName);
            // The filter also sets the response status to 500.
            Assert.Equal(500, http.Response.StatusCode);
        }

        // The rest go through the site that ./site.sh start serves.
        static string Get(string path)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + path);
            }
        }

        [Fact]
        public void HomePageAnswersTheScores()
        {
            // "/" falls to the default route's Home/Index.
            Assert.Equal(Scores, Get("/"));
        }

        [Fact]
        public void AboutShowsItsView()
        {
            Assert.Contains("<h1>About</h1>", Get("/Home/About"));
        }

        [Fact]
        public void WebApiAnswersTheScores()
        {
            Assert.Equal(Scores, Get("/api/scores"));
            // The id segment is ignored.
            Assert.Equal(Scores, Get("/api/scores/5"));
        }

        [Fact]
        public void PeoplePageReadsHandler1()
        {
            var page = Get("/IndexJson.aspx");
            Assert.Contains("<form", page);
            Assert.Contains("Handler1.ashx?pageIndex=", page);
            // pageIndex 2 skips 2×5 = 10 people, so the page starts at number 11.
            Assert.StartsWith("{\"total\":14,\"data\":[{\"PNum\":\"11\"", Get("/Handler1.ashx?pageIndex=2&pageSize=5"));
        }

        [Fact]
        public void ExamplePageAnswersItsActions()
        {
            Assert.Contains("<p>", Get("/examples/Default.aspx"));
            // "show" answers with the Viewer's indented tree.
            var show = Get("/examples/Default.aspx?json=" + Uri.EscapeDataString("{\"act\":\"show\",\"a\":[1]}"));
            Assert.Contains("\"a\" : [\n    1\n  ],", show.Replace("\r", ""));
            // "tojson" answers with a single-quoted array, and ok = 1 comes back as true.
            Assert.Equal("['x',2,true]", Get("/examples/Default.aspx?json=" + Uri.EscapeDataString("{\"act\":\"tojson\",\"name\":\"x\",\"count\":2,\"ok\":1}")));
            // An unknown act answers "null".
            Assert.Equal("null", Get("/examples/Default.aspx?json=" + Uri.EscapeDataString("{\"act\":\"none\"}")));
        }
    }
}
