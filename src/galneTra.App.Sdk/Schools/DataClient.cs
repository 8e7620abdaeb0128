/*
 * Typed HTTP client for DataModel records. Its one method applies every supplied query-filter
 * callback to the request and then streams the matching records back as an async sequence.
 */
using System.Collections.Generic;
using System;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Academics.ViewModels;

namespace galneTra.App.Sdk.Schools;

public class DataClient(ResilientHttpClient resilientHttpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<DataModel>(resilientHttpClient, jsonSerializerOptions)
{
 public IAsyncEnumerable<DataModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<DataModel>();
}
