using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Campaigns;
using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Campaigns
{
    public class RuleSettingController(Platform.Standard.Constructs.Types.Factory factory)
        : ApiController<RuleSetting, RuleSettingModel, RuleSettingController>(factory)
    {
        [HttpPatch]
        public async Task<IActionResult> Enable([FromQueryCase("ruleNumber")] string ruleNumber,
            [FromQuery] bool enabled,
            [FromQuery] QueryFilter queryFilter,
            CancellationToken token)
        {
            // Only the matching rule setting's timestamp changes; no other field is touched here.
            long? campaignId = queryFilter.CampaignId?.Value, zoneId = queryFilter.ZoneId?.Value, organizationId = queryFilter.OrganizationId?.Value;
            // The organization the client names picks its own row: each organization has a row per rule.
            var id = await _repository.Where(e => e.Number == ruleNumber && e.CampaignId == campaignId && e.ZoneId == zoneId
                    && (organizationId == null || e.OrganizationId == organizationId))
                .Select(e => e.Id).FirstOrDefaultAsync(token);
            return await UpdateAsync(id,
                async item =>
                {
                    // A null DisabledOn marks the rule active; disabling stamps the current UTC
                    // time, so turning off an already disabled rule moves the stamp forward.
                    item.DisabledOn = enabled ? null : DateTimeOffset.UtcNow;
                    return Ok;
                });
        }

        public Task<RuleSettingModel> Get(Id id, CancellationToken token) => GetAsync<RuleSettingModel>((long)id);

        public async IAsyncEnumerable<EntityRuleSettingModel> Query([FromQuery] QueryFilter queryFilter,
            [EnumeratorCancellation] CancellationToken token)
        {
            // The organization's own rows, behind its read right on rule settings (as Get and Enable check
            // it): the rows seeded with the organization carry no per-row right for the read-scoped query.
            long? organizationId = queryFilter.OrganizationId?.Value;
            await EnsureCanRead(organizationId);
            // Ordered in the store by the kind as stored and then by the rule number (a kind's display
            // name is not known to the database), which keeps the output stable.
            foreach (var model in Query((PagingFilter)queryFilter, e => e.OrganizationId == organizationId,
                               x => x.OrderBy(v => v.EntityKind)
                                   .ThenBy(v => v.Number)))
            {
                // Each stored setting is listed under its entity kind's name.
                yield return new EntityRuleSettingModel { Name = EntityKindExtensions.GetName(model.EntityKind), Rules = [Map<RuleSettingModel>(model)] };
            }
        }
    }
}
