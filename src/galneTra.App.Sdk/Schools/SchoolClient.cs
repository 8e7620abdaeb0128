/*
 * Client for schools that adds seeding, a data reset and lookups by name or organization to the
 * typed base client. Initialize reports its progress through an observable rather than a plain
 * task.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Reactive.Linq;
using System.Text.Json;

namespace galneTra.App.Sdk.Schools;

public class SchoolClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<SchoolModel, SchoolCreateForm, SchoolUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Observable.Create runs this body once for each subscription, so nothing is sent until
    /// someone subscribes, and each subscriber triggers its own PUT. The progress text is pushed
    /// first, and completion follows after the PUT returns. Any exception goes to OnError instead
    /// of escaping the async lambda.
    /// </summary>
    public IObservable<string> Initialize(string schoolName) => Observable.Create<string>(async observer =>
    {
        try
        {
            observer.OnNext(Lang.Adding_seed_data____);
            // The 30-minute timeout is set on this request.
            await Http.To(schoolName).WithTimeout(TimeSpan.FromMinutes(30)).PutAsync(nameof(Initialize));
            observer.OnCompleted();
        }
        catch (Exception ex) { observer.OnError(ex); }
    });

    public Task ResetData(Id schoolId) => Http.To(schoolId).DeleteAsync(nameof(ResetData));
    /// <summary>
    /// The name is sent as the query parameter "name". The nullable result type allows null to come
    /// back.
    /// </summary>
    public Task<SchoolModel?> ByNameAsync(string name) => Http.With(name, "name").GetAsync<SchoolModel?>(nameof(ByNameAsync));
    public Task<SchoolModel?> ByOrganization(Id? organizationId) => Http.To(organizationId).GetAsync<SchoolModel?>(nameof(ByOrganization));
    public IAsyncEnumerable<SchoolModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<SchoolModel>(nameof(All));
}
