/*
 * Read-only client for audit action records. It passes its own class name to the base constructor
 * and implements IGetAll for ActionModel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.App.Sdk.Security;

public class AuditClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<ActionModel>(httpClient, jsonSerializerOptions, nameof(AuditClient)), IGetAll<ActionModel>
{
 /// <summary>
 /// Count takes the same filters as All, so the count describes the same set the listing returns.
 /// </summary>
 public Task<int> Count(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).GetAsync<int>();
 public IAsyncEnumerable<ActionModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ActionModel>();
}
