/*
 * Searches one school's records, applying each callback to a SearchFilter, and streams matches
 * asynchronously; zero callbacks is allowed.
 */
using galneTra.Platform.Standard.Models.Extentions;
using galneTra.Platform.Standard.Models.Indentifier;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Shared.Definition;

public interface ISearchable
{
    IAsyncEnumerable<Shared.SearchModel> Search(Id schoolId, params Action<SearchFilter>[] queryFilterFuncs);
}
