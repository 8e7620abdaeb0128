/*
 * Manages staff privileges through the platform service. Each method addresses one staff member's
 * Id, adds the entity kind and the action or the read and write flags as named values, and calls
 * the action of the same name. The base type is bound to PrivilegeModel and its create and update
 * forms.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using System.Text.Json;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.App.Sdk.Security
{
    public class PrivilegeClient : ResilientHttpClient<PrivilegeModel, CreatePrivilegeForm, UpdatePrivilegeForm>
    {
        /// <summary>
        /// Only forwards both arguments to the base type and keeps no state of its own.
        /// </summary>
        public PrivilegeClient(ResilientHttpClient httpClient,
                              JsonSerializerOptions jsonSerializerOptions) : base(httpClient, jsonSerializerOptions)
        {
        }

        /// <summary>
        /// Add and Delete take the same three values, so a privilege is identified by staff, entity
        /// kind and action. Because nameof yields "entityKind", "entityAction" and "Add", renaming
        /// these parameters or the method changes what the service receives.
        /// </summary>
        public Task Add(Id staffId, EntityKind entityKind, EntityAction entityAction) => Http.To(staffId)
                                                                                            .With(entityKind, nameof(entityKind))
                                                                                            .With(entityAction, nameof(entityAction))
                                                                                            .PostAsync(nameof(Add));

        /// <summary>
        /// Sets read and write for one entity kind in a single call and returns the resulting
        /// PrivilegeModel.
        /// </summary>
        public Task<PrivilegeModel> Update(Id staffId, EntityKind entityKind, bool canRead, bool canWrite) => Http.To(staffId)
                                                                                                                .With(entityKind, nameof(entityKind))
                                                                                                                .With(canRead, nameof(canRead))
                                                                                                                .With(canWrite, nameof(canWrite))
                                                                                                                .PatchAsync<PrivilegeModel>(nameof(Update));

        public Task Delete(Id staffId, EntityKind entityKind, EntityAction entityAction) => Http.To(staffId)
                                                                                               .With(entityKind, nameof(entityKind))
                                                                                               .With(entityAction, nameof(entityAction))
                                                                                               .DeleteAsync(nameof(Delete));

        /// <summary>
        /// Yields SpaceModel items, not privileges. staffId may be null, and the filters are
        /// optional because params accepts none.
        /// </summary>
        public IAsyncEnumerable<SpaceModel> All(Id? staffId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(staffId)
                                                                                                                     .With(queryFilterFuncs)
                                                                                                                     .EnumerateAsync<SpaceModel>(nameof(All));
    }
}
