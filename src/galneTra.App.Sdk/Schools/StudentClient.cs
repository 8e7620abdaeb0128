/*
 * Client for students that adds an enrollment-aware query, campaign listing, a number check and
 * search on top of the typed base client. Search and GetItemAsync both reduce full student models
 * to their SearchModel, so their callers see only search entries.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace galneTra.App.Sdk.Schools;

public class StudentClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) 
    : ResilientHttpClient<StudentModel, StudentCreateForm, StudentUpdateForm>(resilientHttpClient, jsonSerializerOptions), ISearchable
{
    /// <summary>
    /// Because notEnrolled comes before the params array, a caller who passes filters must supply a
    /// first argument explicitly, as in Query(null, f). Leaving the default sends null.
    /// </summary>
    public IAsyncEnumerable<StudentModel> Query(bool? notEnrolled = null, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs)
        .With(notEnrolled, nameof(notEnrolled))
        .EnumerateAsync<StudentModel>(nameof(Query));

    public IAsyncEnumerable<CampaignModel> Campaigns(Id studentId)
        => Http.To(studentId).EnumerateAsync<CampaignModel>(nameof(Campaigns));

    /// <summary>
    /// The number goes into the route, and the cancellation token is passed along with the request.
    /// </summary>
    public Task<bool> NumberExistAsync(string number, CancellationToken cancellation = default)
     => Http.To(number).With(cancellation).GetAsync<bool>(nameof(NumberExistAsync));

    /// <summary>
    /// This is an async iterator, so nothing runs until it is enumerated. Each base search result
    /// is yielded as its SearchModel as it arrives.
    /// </summary>
    public async IAsyncEnumerable<SearchModel> Search(params Action<SearchFilter>[] queryFilterFuncs)
    {
        await foreach (var value in SearchAsync<StudentModel>(queryFilterFuncs))
        {
            yield return value.SearchModel;
        }
    }

    public async Task<SearchModel?> GetItemAsync(Id? id, CancellationToken cancellation = default)
    {
        // ConfigureAwait(false) keeps the continuation off the caller's context. If the model is
        // null, the ?. operator returns null.
        var model = await ByIdAsync<StudentModel>(id, cancellation).ConfigureAwait(false);
        return model?.SearchModel;
    }
}
