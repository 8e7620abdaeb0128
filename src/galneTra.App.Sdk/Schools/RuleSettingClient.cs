/*
 * Client for rule settings, typed by the rule model and its create and update forms. It adds a
 * call that switches a rule on or off and a query that returns EntityRuleSettingModel items.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Shared.Rules;
using System.Text.Json;

namespace galneTra.App.Sdk.Schools;

public class RuleSettingClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<RuleSettingModel, RuleSettingCreateForm, RuleSettingUpdateForm>(httpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Sends the rule number and the flag under the parameter names "ruleNumber" and "enabled",
    /// then any filters, as a PATCH. The returned task carries no value.
    /// </summary>
    public Task Enable(string ruleNumber, bool enabled, params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(ruleNumber, "ruleNumber").With(enabled, "enabled")
        .With(queryFilterFuncs).PatchAsync(nameof(Enable));

    public IAsyncEnumerable<EntityRuleSettingModel> Query(params Action<QueryFilter>[] queryFilterFuncs)
        => Http.With(queryFilterFuncs).EnumerateAsync<EntityRuleSettingModel>(nameof(Query));
}
