/*
 * Exposes group data over the API through the generic base controller and three extra actions,
 * each forwarding its arguments to the injected group service. Enrollments are streamed item by
 * item, groups for a level are loaded in full and then reshaped into track-group models, and a
 * group's levels come back as a single nullable track model.
 */
using galneTra.Academics.ViewModels.Branches.Tracks;
namespace galneTra.Academics.Studies.Branches;

using System.Runtime.CompilerServices;

using Microsoft.AspNetCore.Authorization;

using galneTra.Platform.API;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels;
using galneTra.Academics.Services.Branches.Groups;
using galneTra.Data.Services;
using galneTra.Academics.Services.Admissions.Enrollments;
using galneTra.Academics.Services.Admissions.Applications;
using galneTra.Academics.Services.Timetables;
using galneTra.Academics.Services.Branches.Tracks;
using galneTra.Academics.Services.Deliverers;
using galneTra.Academics.Services.Branches.Departments;

public class GroupController(IGroupApiService api) : ApiController<Group, ViewModels.Branches.Groups.GroupModel, ViewModels.Branches.Groups.Forms.GroupCreateForm, ViewModels.Branches.Groups.Forms.GroupUpdateForm, GroupController>(api)
{
    /// <summary>
    /// Re-yields each enrollment as the service produces it; the attribute lets a token supplied
    /// through WithCancellation reach the service call.
    /// </summary>
    public async IAsyncEnumerable<ViewModels.Admissions.Enrollments.EnrollmentModel> GetEnrollmentsByGroupId(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        await foreach (var model in api.GetEnrollments(queryFilter, cancellationToken))
        {
            yield return model;
        }
    }

    public async IAsyncEnumerable<TrackGroupsModel> GetGroupsByLevelIdAsync(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The whole collection is awaited before the first item is yielded.
        var items = await api.GetGroupsByLevelIdAsync(queryFilter, cancellationToken);
        foreach (var item in items)
        {
            // Only these nine fields are copied; any other member of TrackGroupsModel keeps its
            // default.
            yield return new TrackGroupsModel
            {
                Id = item.Id,
                Code = item.Code,
                TrackId = item.TrackId,
                Track = item.Track,
                SchoolId = item.SchoolId,
                SchoolInfo = item.SchoolInfo,
                Names = item.Names,
                StartYear = item.StartYear,
                EndYear = item.EndYear
            };
        }
    }

    public async ValueTask<Services.Branches.Tracks.TrackModel?> GetLevelsByGroupAsync(long id, CancellationToken cancellationToken = default)
    {
        // The service result, including null, is returned unchanged.
        var results = await api.GetLevelsByGroupAsync(id, cancellationToken);
        return results;
    }
}
