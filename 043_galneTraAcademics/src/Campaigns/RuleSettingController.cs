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
using galneTra.Platform.Standard.Models.Queries;
using galneTra.Platform.Standard.Resources;
using galneTra.Platform.ViewModels.Shared.Rules;
using Microsoft.AspNetCore.Mvc;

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
            return await UpdateAsync(ruleNumber, queryFilter,
                async item =>
                {
                    // A null DisabledOn marks the rule active; disabling stamps the current UTC
                    // time, so turning off an already disabled rule moves the stamp forward.
                    item.DisabledOn = enabled ? null : DateTimeOffset.UtcNow;
                    return Ok;
                });
        }

        public Task<RuleSettingModel> Get(Id id, CancellationToken token) => GetAsync((long)id);

        public async IAsyncEnumerable<EntityRuleSettingModel> Query([FromQuery] QueryFilter queryFilter,
            [EnumeratorCancellation] CancellationToken token)
        {
            // Ordering by display name and then by the enum text keeps output stable when two
            // kinds share a display name.
            await foreach (var model in QueryAsync(
                               queryFilter: queryFilter,
                               query: (x, _, _) => x.OrderBy(v => EntityKindExtensions.GetName(v.EntityKind))
                                   .ThenBy(v => v.EntityKind.ToString()),
                               token: token))
            {
                // Each stored setting fans out into one row per rule its entity type defines, so a
                // type with no rules yields nothing.
                foreach (var rule in model.EntityKind.EntityType.GetRules())
                    yield return new EntityRuleSettingModel(model, rule.Key);
            }
        }
    }
}
