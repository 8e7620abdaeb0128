/*
 * Client for organization endpoints: long-running initialize and seed calls, data reset, lookup by
 * name, filtered listing, and JSON Patch updates of settings and document headers. Initialize and
 * Seed each wrap a single PUT in an observable. A subscriber first receives one progress message,
 * then either completion or the request's exception as an error. Their thirty-minute timeout is
 * set on those requests only.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using static galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using Microsoft.AspNetCore.JsonPatch;

namespace galneTra.App.Sdk.Schools;

public class OrganizationClient(ResilientHttpClient resilientHttpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        : ResilientHttpClient<OrganizationModel, OrganizationCreateForm, OrganizationUpdateForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Observable.Create defers the work, so nothing is sent until subscription. Each subscriber
    /// triggers its own PUT, so subscribing twice initializes twice.
    /// </summary>
    public IObservable<string> Initialize(string organizationName) => Observable.Create<string>(
        async observer =>
    {
        try
        {
            observer.OnNext(Adding_seed_data____);
            // The request is addressed by the organization name rather than its id, and targets
            // the Initialize action.
            await Http.To(organizationName).WithTimeout(TimeSpan.FromMinutes(30)).PutAsync("Initialize");
            observer.OnCompleted();
        }
        catch (Exception ex) { observer.OnError(ex); }
    });

    /// <summary>
    /// Issues a DELETE addressed by the organization id, with no action segment.
    /// </summary>
    public Task ResetData(Id organizationId) => Http.To(organizationId).DeleteAsync();
    public Task<OrganizationModel> ByNameAsync(string name) => Http.With(name).GetAsync<OrganizationModel>();
    /// <summary>
    /// When the caller passes no counts, the defaults request 50 students, 10 staff, 3 tracks and 3
    /// academics.
    /// </summary>
    public IObservable<string> Seed(Id organizationId, int studentsCount = 50, int staffsCount = 10, int tracksCount = 3, int academicsCount = 3)
    => Observable.Create<string>(
    async observer =>
    {
        try
        {
            observer.OnNext(Adding_seed_data____);
            // The four counts are attached in this fixed order before the timeout is set.
            await Http.To(organizationId).With(studentsCount).With(staffsCount).With(tracksCount).With(academicsCount)
            .WithTimeout(TimeSpan.FromMinutes(30)).PutAsync("Seed");
            observer.OnCompleted();
        }
        catch (Exception ex) { observer.OnError(ex); }
    });

    public IAsyncEnumerable<OrganizationModel> All(params Action<QueryFilter>[] queryFilterFuncs)
    => Http.With(queryFilterFuncs).EnumerateAsync<OrganizationModel>();

    /// <summary>
    /// Sends the patch to the Setting action and passes the returned settings form to the callback.
    /// If the request throws, the callback never runs and the exception surfaces through the task.
    /// </summary>
    public async Task Update(Id organizationId, JsonPatchDocument<OrganizationSettingUpdateForm> form, Action<OrganizationSettingUpdateForm> updatedEntityAction)
    => updatedEntityAction(await Http.To(organizationId).PatchAsync<OrganizationSettingUpdateForm>(form, "Setting"));
    /// <summary>
    /// Forwards its arguments unchanged to DocumentHeader.
    /// </summary>
    public Task UpdateDocumentHeader(Id organizationId, JsonPatchDocument<DocumentHeaderUpdateForm> patchDocument) => DocumentHeader(organizationId, patchDocument);
    public Task DocumentHeader(Id organizationId, JsonPatchDocument<DocumentHeaderUpdateForm> patchDocument)
    => Http.To(organizationId).PatchAsync(patchDocument);
}
