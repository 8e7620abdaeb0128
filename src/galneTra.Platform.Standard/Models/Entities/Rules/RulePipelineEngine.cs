/*
 * Runs T's rules in the order RuleOrder computed, as a chain in which each rule receives a
 * delegate for the rest of the chain and decides whether to call it. ValidateAsync starts at index
 * zero; disabled rules are skipped, and the end of the chain returns Error.Ok. Rules and Entities
 * answer metadata questions by scanning the "Rules" category of TypesRegistry instead of using the
 * order.
 */
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public class RulePipelineEngine<T>(
    RuleOrder<T> order,
    IServiceProvider services,
    Constructs.Types.Factory factory)
    : BaseAPI(factory), IRulesService<T>
    where T : class, IRootEntity
{
    private readonly RuleOrder<T> _order = order;
    private readonly IServiceProvider _services = services;

    public Task<IActionResult> ValidateAsync(
        T entity,
        long? entryId,
        CancellationToken token = default)
        => ExecuteAsync(0, entity, entryId, token)();

    // ----------------------------------------------------------------
    // Build the rule chain at call time.
    // The index-based recursion builds the delegate chain lazily —
    // only rules that are actually reached get resolved from DI.
    // ----------------------------------------------------------------
    private RuleDelegate ExecuteAsync(
        int i,
        T entity,
        long? entryId,
        CancellationToken token)
    {
        // Past the last rule, the result is success, so a chain whose rules all call next ends as
        // Ok, and an empty order returns Ok at once.
        if (i >= _order.Types.Count)
            return () => Task.FromResult((IActionResult)Models.Error.Ok);

        return async () =>
        {
            var ruleType = _order.Types[i];
            // Resolved by concrete type, which relies on the concrete registration in AddRules;
            // this runs before the try, so a failed resolution is not caught by this delegate's
            // handler.
            var rule     = (IRule<T>)_services.GetRequiredService(ruleType);

            try
            {
                if (!await rule.IsEnabled(entity, token))
                    return await ExecuteAsync(i + 1, entity, entryId, token)();

                // The next delegate is built but not run here; a rule that returns without
                // invoking it stops the remaining rules.
                return await rule.ValidateAsync(
                    entity,
                    entryId,
                    ExecuteAsync(i + 1, entity, entryId, token),
                    token);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                _logger.LogError(ex, "Error during rule {RuleNumber} validation", rule.Number);
                return new Error(Lang.An_error_occurred_during_rule_validation, ex.Message);
            }
        };
    }

    // ----------------------------------------------------------------
    // Entity metadata
    // ----------------------------------------------------------------
    public IEnumerable<IRule> Rules(EntityKind entityKind)
    {
        var entityType = EntityKind.Get(entityKind)?.Type;
        if (entityType is null)
            yield break;

        foreach (var ruleType in TypesRegistry.GetTypes("Rules"))
        {
            var implements = ruleType.GetInterfaces().Any(i =>
                i.IsGenericType &&
                i.GetGenericTypeDefinition() == typeof(IRule<>) &&
                i.GetGenericArguments()[0] == entityType);

            if (implements)
                yield return (IRule)_services.GetRequiredService(ruleType);
        }
    }

    public IEnumerable<EntityKind> Entities()
    {
        // Collects the entity argument of every IRule<> interface on each registered rule, drops
        // those whose Kind() is null, and removes duplicates.
        return TypesRegistry.GetTypes("Rules")
            .SelectMany(t => t.GetInterfaces()
                .Where(i => i.IsGenericType &&
                            i.GetGenericTypeDefinition() == typeof(IRule<>))
                .Select(i => i.GetGenericArguments()[0]))
            .Select(entityType => entityType.Kind())
            .Where(kind => kind != null)
            .Distinct();
    }
}
