/*
 * Serves polygon entries over an API by passing each add, delete, get and paged query request to
 * the generic ApiController base. The base is typed with the polygon entity, its model, its create
 * and update forms, and this controller.
 */
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Geo;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Geo.Zones.Polygons;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.Zones.Controllers;

public abstract class PolygonController(
    Factory factory) : ApiController<
        Polygon,
        PolygonModel,
        PolygonCreateForm,
        PolygonUpdateForm,
        PolygonController>(factory)
{
    public Task<IActionResult> Add(Id zoneId, PolygonCreateForm form, CancellationToken token)
    {
        // AddAsync takes the form and a callback that receives an entry. This callback ignores the
        // entry and returns the base's Created result.
        return AddAsync(form, async (entry) =>
        {
            return Created;
        });
    }

    public async Task<IActionResult> Delete(
        Id id)
    {
        return await DeleteAsync(id);
    }

    /// <summary>
    /// Gets requested entry.
    /// </summary>
    public async Task<PolygonModel> Get(
        Id id)
    {
        return await GetAsync<PolygonModel>(id);
    }

    /// <summary>
    /// Each model from the base Query is yielded again. WithCancellation passes the caller's token,
    /// bound by EnumeratorCancellation, into that base enumeration.
    /// </summary>
    public async IAsyncEnumerable<PolygonModel> Query(
        [FromQuery] PagingFilter pagingFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        await foreach (var i in Query<PolygonModel>(pagingFilter).WithCancellation(token))
        {
            yield return i;
        }
    }
}
