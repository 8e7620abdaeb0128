/*
 * Registers the rule engine with dependency injection: RuleOrder as an open-generic singleton, so
 * each T's order is computed once per container, and the engine as a scoped IRulesService<>. It
 * reads TypesRegistry when called, so the rules must already be in the "Rules" category.
 */
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddRules(this IServiceCollection services)
    {
        services.AddSingleton(typeof(RuleOrder<>));
        services.AddScoped(typeof(IRulesService<>), typeof(RulePipelineEngine<>));

        foreach (var type in TypesRegistry.GetTypes("Rules"))
        {
            var ruleInterface = Array.Find(
                type.GetInterfaces(),
                i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRule<>));

            if (ruleInterface is null)
                continue;

            // Each rule is registered under its first IRule<> interface and under its own type,
            // which is what the engine resolves by.
            services.AddScoped(ruleInterface, type);
            services.AddScoped(type);
        }

        return services;
    }
}
