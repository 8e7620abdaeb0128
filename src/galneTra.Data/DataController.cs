using System.Reflection;
using System.Runtime.CompilerServices;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using Humanizer;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.ViewModels.Shared;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Data;

/// <summary>
/// A controller that reports, for an organization, how many data entities of each kind
/// were created and deleted.
/// </summary>
public abstract class DataController(Factory factory) : ApiController<Organization, OrganizationModel, DataController>(factory)
{
    /// <summary>
    /// Queries the database for data entities and returns a value indicating
    /// how many of those entities were created and how many were deleted.
    /// If any of the values are greater than zero, then the data entity is
    /// returned by the iterator.
    /// </summary>
    public async IAsyncEnumerable<DataModel> Query([FromQuery]SearchFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Reading rights on the organization are checked before anything is counted, so a caller
        // without them gets no rows at all.
        await _authz.EnsureCanRead<Organization>(queryFilter.OrganizationId, token: token);

        DataModel? dataModel;
        var excludedEntities = new string[]
        {
            nameof(EntityKind.BackgroundJob),
            nameof(EntityKind.BackupPolicy),
            nameof(EntityKind.Address),
            nameof(EntityKind.Permission),
            nameof(EntityKind.Team),
            nameof(EntityKind.Availability)
        };
        // Only kinds that carry entity-level permission scope and a DisplayAttribute are reported,
        // minus the excluded names, so every row has a readable name and description.
        var kinds = EntityKind.Entities()
            .Where(e => e.Scope?.HasFlag(PermissionScope.Entity) == true
                && e.Type.GetCustomAttribute<DisplayAttribute>() != null)
            .Select(e => e.Kind)
            .Where(e => !excludedEntities.Contains(e.ToString()))
            .ToArray();
        foreach (var kind in kinds)
        {
            // Reset on each pass so a skipped kind never carries the previous row.
            dataModel = null;

            // Each kind costs two count queries, the second with the flag set to true, and both
            // run in order for every kind.
            var createdCount = await _repository.CountAsync(kind, false, token);
            var deletedCount = await _repository.CountAsync(kind, true, token);

            // Kinds with both counts at zero are skipped, so an organization with no data yields
            // an empty sequence.
            if (createdCount > 0 || deletedCount > 0)
            {
                dataModel = new DataModel
                {
                    Name = kind.GetName().Pluralize(true),
                    Description = kind.Description(),
                    CreatedCount = $"{createdCount.ToString(),-3} {Lang.Created}",
                    DeletedCount = $"{(deletedCount - createdCount).ToString(),-3} {Lang.Deleted}"
                };
                yield return dataModel;
            }
        }
    }
}
