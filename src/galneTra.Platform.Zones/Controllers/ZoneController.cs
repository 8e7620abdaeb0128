/*
 * Serves the HTTP API for zones on top of the generic ApiController, which does the create, patch,
 * delete, read and mapping work. Each action first checks access, either through CanWrite/CanRead
 * or through _authz, and only then calls the base helper. Add passes a callback that fixes up the
 * incoming entry before AddAsync takes it. Query streams paged zones of one organization, and
 * AdministrativeDivisions lists the division names those zones use.
 */
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Zones.Controllers;

using galneTra.Platform.API;
using galneTra.Platform.Models.Geo.Zones;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Attributes;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Geo.Zones;
using PagingParams = galneTra.Platform.Zones.PagingParams<galneTra.Platform.Models.Geo.Zones.Zone, galneTra.Platform.ViewModels.Geo.Zones.ZoneModel>;

using Microsoft.EntityFrameworkCore;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



public abstract class ZoneController( Factory factory ) : ApiController<Zone, ZoneModel, ZoneCreateForm, ZoneUpdateForm, ZoneController>( factory )
{
    
/// <summary>
/// The callback edits the entry in place and returns Ok.
/// </summary>
public Task<IActionResult> Add( ZoneCreateForm form , CancellationToken token )
    => AddAsync<ZoneCreateForm>( form , async ( entry ) =>
    {
        // Resolve organization
        var organization = await this._repository.Of<Organization>()
                             .FirstAsync( entry.OrganizationId , token );

        await this.CanWrite(entry);

        // Default level if not set
        if ( entry.Level <= 0 )
            entry.Level = global::galneTra.Platform.Standard.Models.Geo.AdministrativeLevel.Level1;
        
        if ( entry.ZoneId != null )
        {
            var sibling = await this._repository.Where( e => e.ZoneId == entry.ZoneId && e.Level == entry.Level  ).FirstOrDefaultAsync(token);
            if ( sibling != null )
            {
                entry.AdministrativeDivision = sibling.AdministrativeDivision;
            }
            
            var parent = await this._repository.Of<Zone>().FirstAsync(entry.ZoneId , token);
            // The stored level is always one deeper than the parent's, so a parent at level 2
            // gives a child at level 3, whatever the form held.
            entry.Level = parent.Level + 1;
            
        }

        // A PolygonId that matches no stored polygon is cleared rather than kept as a dangling
        // reference. A null id matches nothing, so it also ends up null.
        if (!await this._repository.Of<global::galneTra.Platform.Standard.Models.Geo.Polygon>().AnyAsync( e => e.Id == entry.PolygonId , token))
        {
            entry.PolygonId = null;
        }
        
        // The flag reference gets the same rule as the polygon, checked against file entries.
        if (!await this._repository.Of<global::galneTra.Platform.Standard.Models.FileSystems.FileEntry>().AnyAsync( e => e.Id == entry.FlagId , token))
        {
            entry.FlagId = null;
        }

        return this.Ok;
    } );

/// <summary>
/// The JSON patch goes to the base with the id cast to long.
/// </summary>
public Task<IActionResult> Update( Id id , [FromBody] Microsoft.AspNetCore.JsonPatch.JsonPatchDocument<ZoneUpdateForm> patchDocument )
  => UpdateAsync<ZoneUpdateForm>( (long)id , patchDocument );

public async Task<IActionResult> Delete( Id id , CancellationToken token )
{
    // The zone is loaded first so that write access is checked against that entity before anything
    // is deleted.
    var entity = await this._repository.Of<Zone>().FirstAsync( id , token);
    await this.CanWrite(entity);
    return await DeleteAsync(id);
}

public async Task<ZoneModel> Get( Id id , CancellationToken token )
{
    var entity = await this._repository.Of<Zone>().FirstAsync( id , token);
    // Read access is checked on the zone's own organization.
    await this._authz.EnsureCanRead<Zone>(entity.OrganizationId , null , token );
    return await GetAsync<ZoneModel>( (long)id );
}




public async IAsyncEnumerable<ZoneModel> Query( Id organizationId , [FromQuery] Id? zoneId , [FromQuery] global::galneTra.Platform.Standard.Models.PagingFilter pagingFilter ,
    [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token )
{
    // Without organization read access, only zones flagged VisibleToGroupMembers are listed. The flags are stored
    // as their name (text), where a bitwise test matched every row; the one flag is compared as a value.
    var canRead = await this.CanRead(organizationId);
    var zones = base._repository.Of<Zone>().AsQueryable();
    if ( zoneId != null )
    {
        // When zoneId is given, only that zone's direct children are listed.
        zones = zones.Where( e => e.ZoneId == zoneId );
    }
    // The paging query keeps only this organization's zones, applies the visibility rule, loads
    // each zone's children, and sorts by name from Z to A.
    var paging = new PagingParams
    (
        p => p.Where( val => val.OrganizationId == organizationId).Where( val => canRead || val.PolicyFlags == Policy.VisibleToGroupMembers )
            .Include( v => v.Zones ).OrderByDescending( v => v.Name ),
        ( values , innerToken ) => Map<Zone,ZoneModel>( values , innerToken )
    );
    await foreach ( var value in paging.CheckedQueryAsync( zones , pagingFilter , token ) )
    {
            yield return value;
    }
}

public  async Task<string[]> AdministrativeDivisions( Id organizationId , CancellationToken token  )
{
    var organization = await this._repository.Of<Organization>().FirstAsync( organizationId , token );
    // The read check uses the organization that was loaded, not the raw id from the request.
    await this._authz.EnsureCanRead<Zone>(organization.Id , null , token );
    // The divisions are the ones the organization's zones name.
    return await this._repository.Where( e => e.OrganizationId == organization.Id && e.AdministrativeDivision != null )
        .Select( e => e.AdministrativeDivision! ).Distinct().ToArrayAsync( token );
}


}
