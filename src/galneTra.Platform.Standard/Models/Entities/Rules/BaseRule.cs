/*
 * Defines validation rules for root entities that run as a chain: each rule validates the entity,
 * and on success it hands control to the next delegate. IRule supplies default member
 * implementations, while BaseRule is the abstract base for concrete rules and leaves only the
 * single-entity ValidateAsync abstract. Rules can name other rule types in DependsOn and carry an
 * upper-cased Number.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public interface IRule<in T> : IRule, IHaveNumber
where T : IRootEntity
{
    Task<IActionResult> ValidateAsync(T entity, long? entryId, CancellationToken cancellationToken);
    Type EntityType => typeof(T);
    Type[] DependsOn => Array.Empty<Type>();
    /// <summary>
    /// Stops the chain at the first result that the IsFailure extension flags; otherwise the result
    /// comes from the remaining rules through next.
    /// </summary>
    async Task<IActionResult> ValidateAsync(T entity, long? entryId, RuleDelegate next, CancellationToken cancellationToken)
    {
        var result = await ValidateAsync(entity, entryId, cancellationToken);
        if (result.IsFailure())
            return result;
        return await next();
    }
    /// <summary>
    /// The interface default reports the rule as disabled, whereas BaseRule overrides this to
    /// report enabled.
    /// </summary>
    Task<bool> IsEnabled(T entity, CancellationToken token) => Task.FromResult(false);
}
public abstract class BaseRule<T>: IRule<T>
where T : IRootEntity
{

    public Type EntityType => typeof(T);
    public virtual bool CanBeDisabled => false;

    public virtual Type[] DependsOn => Array.Empty<Type>();

    public abstract Task<IActionResult> ValidateAsync(T entity,long? entryId, CancellationToken token);

    public virtual async Task<IActionResult> ValidateAsync(T entity,long? entryId,RuleDelegate next, CancellationToken token)
    {
        var result = await ValidateAsync(entity,entryId, token);
        if (result.IsFailure()) 
            return result;
        return await next();
    }

    public virtual Task<bool> IsEnabled(T entity, CancellationToken token) => Task.FromResult(true);

    /// <summary>
    /// Defaults to the entity type's GetName text followed by "-Rule", upper-cased; it has a
    /// setter, so a rule can carry its own number.
    /// </summary>
    public virtual string Number { get; set; } = $"{typeof(T).GetName()}-Rule".ToUpperInvariant();
}
