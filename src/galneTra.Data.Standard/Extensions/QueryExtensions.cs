/*
 * Query helper that checks whether any entity matches a filter and reports the platform's
 * not-found error when none does.
 */
using galneTra.Platform.Standard.Models;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard.Extensions;

public static class QueryExtensions
{
    public static async Task EnsureExistAsync<T>(this IQueryable<T> queryable, Expression<Func<T, bool>> expression, CancellationToken token) where T : class
    {
        // The first match is fetched and compared with null, so an empty source and a filter that
        // matches nothing both lead to Error.ThrowNotFound for T.
        if (await queryable.FirstOrDefaultAsync(expression, token) is null)
            Error.ThrowNotFound<T>();
    }
}
