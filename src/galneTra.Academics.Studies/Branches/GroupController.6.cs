/*
 * Two streaming endpoints on the group controller load groups through the query context built from
 * the caller's filter, enrich each row and its E entries with an S value, then yield the rows in
 * order. GetBranchTracksGroups resolves S through stages fetched for the LS ids collected from
 * every row. GetByGroup also fills missing MC capacities and can override S with values keyed by
 * R. Both methods finish all lookups before yielding the first row.
 */
namespace galneTra.Academics.Studies.Branches;

#region REFERENCES
#region APPLICATION
using galneTra.Academics.Services.Security;
using galneTra.Academics.Services.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Models.Identifier;
#endregion
#region APPLICATION CORE
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.JsonPatch.Operations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
#endregion
#region SYSTEM
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
#endregion
#endregion
public partial class GroupController : ApiController<Models.Groups.Group, GroupModel, GroupCreateForm, GroupUpdateForm, GroupController> {
    /// <summary>
    /// Rows come back sorted by TS, G, AY, SS, then L, and that order is kept when they are
    /// yielded.
    /// </summary>
    public async IAsyncEnumerable<TrackGroupsModel> GetBranchTracksGroups(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default) {
        var contextParameter = await QueryContextService.GetParameterAsync(queryFilter, token);
        var data = await contextParameter.Context.Set<Models.Groups.Group>()
            .Select(GroupQuery.Select<TrackGroupsModel>())
            .OrderBy(x => x.TS).ThenBy(x => x.G).ThenBy(x => x.AY)
            .ThenBy(x => x.SS).ThenBy(x => x.L)
            .ToListAsync(cancellationToken: token);

        // Maps each row's L and each entry's E to its LS; Dictionary.Add throws if the same key
        // appears twice.
        Dictionary<Id, Id?> _ssMap = [];

        if (data.Count > 0) {
            foreach (var item in data) {
                if (item.LS is not null) {
                    _ssMap.Add(item.L, item.LS);
                }

                foreach (var e in item.E) {
                    _ssMap.Add(e.E, e.LS);
                }
            }

            // Only non-null LS values are sent, so rows without LS never reach the stage lookup.
            var _stages = await BranchStudentGroupService.GetProgressionsStagesFromGroupsAsync(
                [.. _ssMap.Values.Where(x => x is not null).Cast<Id>()],
                token);

            // Returns null when the key is unmapped or its LS is null; otherwise it looks up that
            // LS in the stages, which may also be null.
            static StudySystem? _project(Dictionary<Id, Id?> reference, Dictionary<Id, string>? ladders, Id key) {
                return reference.TryGetValue(key, out var ladderId) && ladderId is not null
                    ? ladders?.GetFactory(ladderId)
                    : null;
            }

            foreach (var item in data) {
                item.S = _project(_ssMap, _stages, item.L);

                foreach (var e in item.E) {
                    e.S = _project(_ssMap, _stages, e.E);
                    // The null-conditional assignment runs only when e.S was resolved, copying the
                    // parent row's P into it.
                    e.S?.P = item.S?.P;
                }
            }
        }

        // With no rows, nothing is yielded.
        foreach (var item in data) {
            yield return item;
        }
    }

    [HttpPost, ActionName(RouteConstants.Requests.Act.Search)]
    public async IAsyncEnumerable<GroupModel> GetByGroup(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default) {
        var contextParameter = await QueryContextService.GetParameterAsync(queryFilter, token);

        var data = await contextParameter.Context.Set<Models.Groups.Group>()
            .AsSingleQuery()
            .Select(GroupQuery.SelectByStudyGroup()).ToListAsync(cancellationToken: token);

        if (data.Count > 0) {
            // Only the first row's TS is used for the capacity and reference lookups.
            var trackId = data.Select(x => x.TS).First();

            var reference = await contextParameter.Context.Set<Models.Groups.Group>()
                .AsSingleQuery()
                .Where(x => x.TS == trackId)
                .Select(GroupQuery.SelectSLBySS())
                .ToListAsync(cancellationToken: token);

            // The lookup receives trackId followed by each distinct R from the rows sharing that
            // TS.
            var _centile = await BranchStudentGroupService.GetMaximumCapacitiesOrSelect([trackId, .. reference.Select(t => t.R).Distinct()], token);

            var _switch = _centile.GetFactory(trackId);
            var _stages = _switch is not null
                ? await BranchStudentGroupService.GetCentileFromLadderAsync(_switch, token)
                : null;

            foreach (var item in data) {
                // A zero MC takes the M value from _switch. For example, MC 0 with M 30 gives 30,
                // and MC 0 with no _switch stays 0.
                item.MC = item.MC == 0 ? _switch?.M ?? item.MC : item.MC;
                // A capacity that is still zero falls back to 500.
                item.MC = item.MC == 0 ? 500 : item.MC;

                if (item.LS.HasValue) {
                    item.S = _stages?.GetFactory(item.LS.Value);
                }

                // This runs after the LS lookup, so a non-null R from the first reference with a
                // matching SS replaces the S already set.
                if (reference is not [] && reference.FirstOrDefault(x => x.SS == item.SS)?.R is var _r && _r is not null) {
                    item.S = _centile.GetFactory(_r);
                }

                foreach (var e in item.E) {
                    if (e.LS.HasValue) {
                        e.S = _stages?.GetFactory(e.LS.Value);
                        // Entries take P from their parent row's final S, which includes any R
                        // override.
                        e.S?.P = item.S?.P;
                    }
                }
            }
        }

        foreach (var item in data) {
            yield return item;
        }
    }
}
