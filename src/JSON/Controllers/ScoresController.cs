using System.Collections.Generic;
using System.Web.Http;
using JSON.Models;

namespace JSON.Controllers
{
    public class ScoresController : ApiController
    {
        // The scores of the home page, for both "api/scores" and "api/scores/5".
        public IEnumerable<ScoreClass> Get()
        {
            return (IEnumerable<ScoreClass>)new HomeController().Index().Data;
        }
    }
}
