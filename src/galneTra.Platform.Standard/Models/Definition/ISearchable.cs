/*
 * Streams SearchModel results narrowed by callbacks that configure a SearchFilter, or fetches one
 * by optional Id; results may be null.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using System.Runtime.CompilerServices;

public interface ISearchable
{
    IAsyncEnumerable<SearchModel?> Search(
        params Action<SearchFilter>[] queryFilterFuncs);

    Task<SearchModel?> GetItemAsync(
        Id? id, CancellationToken cancellation = default);
}
