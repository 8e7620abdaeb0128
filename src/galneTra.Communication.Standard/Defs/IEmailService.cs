/*
 * Declares a switchable contract for queueing email to one account from a subject and body, a
 * template, or a template with a model, each returning a job context.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Communication.Standard.Defs;

public interface IEmailService : ICanBeEnabled
{
    Task<JobContext> Enqueue(long accountId, string subject, string body, CancellationToken cancellation);
    Task<JobContext> Enqueue(long accountId, EmailTemplate template, CancellationToken cancellation);
    Task<JobContext> Enqueue(long accountId, EmailTemplate template, object model, CancellationToken cancellation);
    /// <summary>
    /// A whole delivery batch returns an action result rather than a job context.
    /// </summary>
    Task<IActionResult> Enqueue(DeliveryBatch deliveryBatch, CancellationToken cancellation);
}
