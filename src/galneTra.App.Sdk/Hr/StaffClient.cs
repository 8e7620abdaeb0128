/*
 * Staff client that also implements ISearchable: besides lookups by organization and account,
 * listings, and department and qualification names, it maps staff results to their SearchModel for
 * search callers.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using System.Text.Json;

namespace galneTra.App.Sdk.Hr;

public class StaffClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) :
    ResilientHttpClient<StaffModel, StaffCreateForm, StaffUpdateForm>(resilientHttpClient, jsonSerializerOptions)
, ISearchable
{
    public Task<StaffModel?> Get(Id? organizationId, Id? accountId)
    => Http.To(organizationId, accountId).GetAsync<StaffModel>();

    public IAsyncEnumerable<DepartmentModel> Departments(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<DepartmentModel>();

    public IAsyncEnumerable<StaffModel> All(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<StaffModel>();

    public IAsyncEnumerable<string> DepartmentsName(Id organizationId)
    => Http.To(organizationId).EnumerateAsync<string>();

    public IAsyncEnumerable<string> Qualifications(Id organizationId)
    => Http.To(organizationId).EnumerateAsync<string>();

    /// <summary>
    /// Consumes the base SearchAsync stream through an explicit enumerator, disposed by await
    /// using, and yields each staff's SearchModel one at a time without filtering;
    /// ConfigureAwait(false) keeps continuations off the caller's context.
    /// </summary>
    public async IAsyncEnumerable<SearchModel> Search(params Action<Platform.Standard.Models.SearchFilter>[] queryFilterFuncs)
    {
        var models = SearchAsync<StaffModel>(queryFilterFuncs);
        await using var enumerator = models.GetAsyncEnumerator();

        while (await enumerator.MoveNextAsync().ConfigureAwait(false))
        {
            var model = enumerator.Current;
            yield return model.SearchModel;
        }
    }

    public async Task<SearchModel?> GetItemAsync(Id? id, CancellationToken cancellation = default)
    {
        // A null result from ByIdAsync becomes null here; otherwise the model's SearchModel is
        // returned, and cancellation reaches only the lookup.
        return await ByIdAsync<StaffModel>(id, cancellation).ConfigureAwait(false) is { } model ? model.SearchModel : null;
    }
}
