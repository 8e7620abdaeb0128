/*
 * Filters accounts on first and last name by fixed starting and contained terms, ranks them by
 * hits and keeps the ten highest.
 */
using galneTra.Platform.Models.Security.Identity;
using NinjaNye.SearchExtensions;
using System;
using System.Linq;

namespace galneTra.Platform.Search
{
    public class SearchService
    {
        public IQueryable<NinjaNye.SearchExtensions.Models.IRanked<Account>> Search(IQueryable<Account> queryable)
        {
            // The query is only built here; it runs when the caller enumerates it.
            return queryable
                .Search(e => e.FirstName, e => e.LastName)
                .StartsWith("abc", "ninja")
                .Containing("xyz", "extensions")
                .ToRanked()
                .OrderByDescending(e => e.Hits)
                .Take(10);
        }
    }
}
