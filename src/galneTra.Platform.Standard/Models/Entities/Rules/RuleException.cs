/*
 * Error subtype for rule failures, built from a message, a message with an inner exception, or a
 * set of action results.
 */
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public class RuleException: Error
{
    public RuleException(string message) : base(message) { }

    public RuleException(string message, Exception innerException) : base(message, innerException) { }

    public RuleException(IEnumerable<IActionResult> errors) : base(errors) { }
}
