/*
 * Client for teams and staff membership in them. A team is created under an organization id. A
 * staff member's membership is identified by a staff id and a team id, and can be added, updated
 * with an active flag, or deleted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;

namespace galneTra.App.Sdk.Security;

public class TeamClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<TeamModel, TeamCreateForm, TeamUpdateForm>(httpClient, jsonSerializerOptions)
{
 /// <summary>
 /// The cancellation token is attached to the request, so cancelling it stops the create call.
 /// </summary>
 public Task<TeamModel> AddAsync(TeamCreateForm form, Id organizationId, CancellationToken cancellation = default)
 => Http.To(organizationId).With(cancellation).PostAsync<TeamModel>(form);
 public Task Add(Id staffId, Id teamId) => Http.To(staffId).With(teamId).PostAsync("Add");
 /// <summary>
 /// The staff id is nullable here, unlike in Add and Delete. The isActive flag goes with the team
 /// id, and the updated team is returned.
 /// </summary>
 public Task<TeamModel> Update(Id? staffId, Id teamId, bool isActive) => Http.To(staffId).With(teamId).With(isActive).PatchAsync<TeamModel>("Update");
 public Task Delete(Id staffId, Id teamId) => Http.To(staffId).With(teamId).DeleteAsync("Delete");
 /// <summary>
 /// Unlike the other listing clients, this one names the All action explicitly.
 /// </summary>
 public IAsyncEnumerable<TeamModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<TeamModel>("All");
}
