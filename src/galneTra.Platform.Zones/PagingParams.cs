/*
 * One page of a listing: how the source is filtered and ordered, and how the loaded page is turned
 * into models. CheckedQueryAsync takes the page that the paging filter asks for (its Skip and its
 * Take, which PagingFilter keeps between 1 and 1000) and streams the page's models.
 */
using System.Runtime.CompilerServices;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Zones;

public class PagingParams<T, TModel>(
    Func<IQueryable<T>, IQueryable<T>> query,
    Func<List<T>, CancellationToken, IAsyncEnumerable<TModel>> toModels)
{
    public async IAsyncEnumerable<TModel> CheckedQueryAsync(IQueryable<T> source, PagingFilter pagingFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var page = await query(source).Skip(pagingFilter.Skip).Take(pagingFilter.Take).ToListAsync(token);

        await foreach (var model in toModels(page, token).WithCancellation(token))
        {
            yield return model;
        }
    }
}
