/*
 * Wraps HTTP calls for admissions on top of the generic resilient client, which supplies the
 * shared Http builder. Each method here passes its arguments through To or With and names the
 * request after itself with nameof.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.App.Sdk.Admissions;

public class AdmissionClient(ResilientHttpClient resilientHttpClient,
    JsonSerializerOptions jsonSerializerOptions)
    : ResilientHttpClient<AdmissionModel, AdmissionCreateForm, AdmissionUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// The admission id and action state both go to To, and the reply is read as a single bool.
    /// </summary>
    public Task<bool> Status(Id admissionId, ActionState state)
                => Http.To(admissionId, state).GetAsync<bool>(nameof(Status));

    /// <summary>
    /// Filter actions are passed on unchanged, and calling with none sends an empty array.
    /// </summary>
    public IAsyncEnumerable<GroupModel> Eligible(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<GroupModel>(nameof(Eligible));

    public IAsyncEnumerable<AdmissionModel> GetAdmissions(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<AdmissionModel>(nameof(GetAdmissions));
}
