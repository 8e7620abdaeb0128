/*
 * Typed client for account books, built on the shared resilient HTTP base with model, create and
 * update form types; All streams books filtered by an includeEmpty flag and caller filters.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Academics.ViewModels.Finances;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances;

public class AccountBookClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<AccountBookModel, AccountBookCreateForm, AccountBookUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    public IAsyncEnumerable<AccountBookModel> All(bool includeEmpty, params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(includeEmpty, nameof(includeEmpty)).With(queryFilterFuncs).EnumerateAsync<AccountBookModel>();
}
