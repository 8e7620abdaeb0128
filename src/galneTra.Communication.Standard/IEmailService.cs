/*
 * Declares email operations: report whether email is configured, and queue an email job for an
 * account from a subject and body or from a template.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Tasks;

namespace galneTra.Communication.Standard;

public interface IEmailService
{
    bool IsConfigured();

    Task<JobContext> Enqueue(long accountId, string subject, string body, CancellationToken cancellation);

    Task<JobContext> Enqueue(long accountId, EmailTemplate template, CancellationToken cancellation);
}
