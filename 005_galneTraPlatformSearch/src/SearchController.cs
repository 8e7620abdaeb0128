using System.Collections.Generic;
using galneTra.Platform.API;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Search
{
    public class SearchController : ApiController<SearchController>
    {
        public SearchController(Factory factory) : base(factory) { }

        /// <summary>
        /// Only POST requests reach this action, with the query bound from the request.
        /// </summary>
        [HttpPost]
        public Task<IEnumerable<object>> Files(SearchQuery searchQuery)
        {
            return null;
        }
    }
}
