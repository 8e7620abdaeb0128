/*
 * Typed HTTP client for legal profiles. Its base is typed with the profile model and its create
 * and update forms.
 */
using System;
using System.Collections.Generic;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Organizations;

namespace galneTra.App.Sdk.Schools;

public class LegalProfileClient(ResilientHttpClient resilientHttpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<LegalProfileModel, LegalProfileCreateForm, LegalProfileUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
 /// <summary>
 /// Filters are applied to the request before enumeration starts, and results arrive lazily as the
 /// caller iterates.
 /// </summary>
 public IAsyncEnumerable<LegalProfileModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<LegalProfileModel>();
}
