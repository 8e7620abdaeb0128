/*
 * Narrows audit trail queries by a search filter's dates and text, and pages them.
 */
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Standard.Models;

namespace galneTra.Security.Auditing;

/// <summary>
/// The search filter's date range, text search and paging applied to audit trails.
/// </summary>
internal static class AuditQueryExtensions
{
    public static IQueryable<AuditTrail> ApplySearch(this IQueryable<AuditTrail> query, SearchFilter queryFilter)
    {
        var (startOn, endsOn, search) = (queryFilter.StartOn, queryFilter.EndsOn, queryFilter.Search);

        // Both date bounds are inclusive, and each one is optional.
        if (startOn.HasValue) query = query.Where(e => e.CreatedOn >= startOn);
        if (endsOn.HasValue) query = query.Where(e => e.CreatedOn <= endsOn);
        // A blank search adds no condition; otherwise the text may match the operation's name or
        // its description.
        if (!string.IsNullOrWhiteSpace(search))
            query = query.Where(e => e.Operation.Name.Contains(search) || e.Operation.Description.Contains(search));

        return query;
    }

    /// <summary>
    /// Skip 20 and Take 10 yield rows 21 to 30 of the query's existing order.
    /// </summary>
    public static IQueryable<AuditTrail> Paginate(this IQueryable<AuditTrail> query, PagingFilter queryFilter) =>
        query.Skip(queryFilter.Skip).Take(queryFilter.Take);
}
