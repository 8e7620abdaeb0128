/*
 * Validation rule that requires an entity's Number to be non-empty, and reports an Error carrying
 * the rule's Name when it is empty.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Entities.Rules.Common;

public class NumberNotEmptyRule<T>()
  : NotEmptyRule<T, string>(e => e.Number)
  where T : IRootEntity, IHaveNumber
{
    /// <summary>
    /// The check runs synchronously, and its result is wrapped in a completed task.
    /// </summary>
    public override Task<IActionResult> ValidateAsync(T entity, long? entryId, CancellationToken token)
        => Task.FromResult<IActionResult>(entity.Number.IsEmpty() ? new Error(Name) : Error.Ok);
}
