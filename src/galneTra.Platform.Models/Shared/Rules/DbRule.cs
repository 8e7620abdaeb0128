using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;



namespace galneTra.Platform.Models.Shared.Rules {

    /// <summary>
    /// Provides a base class for implementing database-driven validation rules in the galneTra platform. Checks if the
    /// rule is enabled with asynchronous support.
    /// </summary>
    /// <typeparam name="T">
    /// The type of entity that the rule validates. Must be a class that implements the required entity interface.
    /// </typeparam>
    public abstract class DbRule<T> : BaseRule<T> where T : class, IRootEntity {
        protected readonly IRepository<T> _repository;
        protected DbRule(IRepository<T> repository) {
            _repository = repository;
        }
        public override bool CanBeDisabled => true;

        /// <summary>
        /// A rule counts as enabled only when a matching RuleSetting row exists and has no
        /// DisabledOn; a null entity, an unknown entity kind or no row at all all give false.
        /// </summary>
        public override async Task<bool> IsEnabled(T entity, CancellationToken token) {
            if (entity is not null) {
                var entityKind = typeof(T).Kind();
                var definition = EntityKind.Get(entityKind);
                if (definition is not null && definition.GetOrganization is not null) {
                    // Organization, campaign and zone are resolved through the entity kind's
                    // definition, so the same rule can be scoped differently per entity type.
                    var organizationId = await definition.GetOrganization?.Invoke(entity, _repository.Db(), token);
                    var campaignId = definition.GetCampaign is not null ?
                        await definition.GetCampaign?.Invoke(entity, _repository.Db(), token) : default;
                    var zoneId = definition.GetZone is not null ?
                        await definition.GetZone?.Invoke(entity, _repository.Db(), token) : default;

                    // When the entity yields no campaign or zone, only the row without one (the
                    // organization-wide setting) matches, so the pick never rests on row order.
                    var setting = await _repository.Of<RuleSetting>().WithoutTracking().FirstOrDefaultAsync(
                           e => e.OrganizationId == organizationId
                                && e.EntityKind == entityKind && e.Number == Number
                                && (campaignId == default ? e.CampaignId == null : e.CampaignId == campaignId)
                                && (zoneId == default ? e.ZoneId == null : e.ZoneId == zoneId)

                           , token);
                    // A row with DisabledOn set turns the rule off without deleting the setting.
                    return setting is not null && !setting.DisabledOn.HasValue;
                }
            }
            return false;
        }

    }
}
