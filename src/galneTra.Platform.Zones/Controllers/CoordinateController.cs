/*
 * Serves coordinate endpoints on top of the generic API base. Add attaches the new entry to its
 * parent polygon and saves, while Query loads a polygon, checks read access and streams its
 * coordinates as models.
 */
using System.Runtime.CompilerServices;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Geo;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Zones.Controllers;

public abstract class CoordinateController : ApiController<Coordinate, CoordinateModel, CoordinateCreateForm, CoordinateUpdateForm, CoordinateController>
{
    protected CoordinateController(Factory factory) : base(factory) { }

    public Task<IActionResult> Add(CoordinateCreateForm form, CancellationToken token)
        => AddAsync(form, async entry =>
        {
            // The polygon is loaded with tracking so the entry added to its Coordinates collection
            // is picked up by the save that follows.
            var polygon = await _repository.Of<Polygon>(true).WithTracking().FirstAsync(form.PolygonId, token);
            polygon.Coordinates.Add(entry);
            // Saving must follow the Add call, otherwise the new coordinate is not persisted
            // before Created is returned.
            await _repository.SaveAsync(token).Throw();
            return Created;
        });

    public async Task<IActionResult> Delete(Id id, CancellationToken token)
        => await DeleteAsync(id);

    public async Task<CoordinateModel> Get(Id id, CancellationToken token)
        => await GetAsync<CoordinateModel>((long)id);

    public async IAsyncEnumerable<CoordinateModel> Query(Id polygonId, [FromQuery] PagingFilter pagingFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var polygon = await _repository.Of<Polygon>(true).WithTracking()
            .FirstAsync((long?)polygonId, token);

        // The access check runs before the loop, so no coordinate is mapped or yielded until it
        // completes.
        await _authz.EnsureCanRead(polygon, token);

        foreach (var coordinate in polygon.Coordinates)
        {
            yield return Map<CoordinateModel>(coordinate);
        }
    }
}
