using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

/// <summary>
/// T is contravariant, so a service for a base entity type can also validate derived entity types.
/// </summary>
public interface IRulesService<in T> where T : IRootEntity
{
    /// <summary>
    /// Validates the given entity against the rules engine.
    /// </summary>
    /// <remarks>It throws if the entity do not pass the rule validation</remarks>
    Task<IActionResult> ValidateAsync( T entity, long? entryId, CancellationToken cancellationToken );

    /// <summary>
    /// Lists the rules registered for one entity kind. Entities lists the kinds that have rules.
    /// </summary>
    IEnumerable<IRule> Rules( EntityKind entityKind );

    IEnumerable<EntityKind> Entities();
}

/// <summary>
/// Custom rule definition.
/// </summary>
/// <returns>satisfied rule assertion. </returns>
public delegate Task<IActionResult> RuleDelegate();
