/*
 * Queues email deliveries as background jobs and sends each one later from inside its job. The
 * Enqueue overloads build or load a DeliveryItem, stamp its referrer and host, save new items and
 * queue a high-priority job that calls Send with the item's id. When queueing succeeds, the job id
 * is written back onto the item. Send checks settings and picks a vendor, then skips items that
 * are missing or whose job has already run. It renders content unless the vendor has its own
 * template, works out the sender, and hands the message to the vendor. Batch enqueueing only picks
 * items that have no job yet, so failed items can be queued again.
 */
#region

using galneTra.Communication.Mailer.Vendors;
using galneTra.Communication.Standard.Defs;
using galneTra.Data.Standard;
using galneTra.Data.Templates;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Telemetry;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using static galneTra.Platform.Standard.Lang;

#endregion

namespace galneTra.Communication.Mailer;

public class EmailService : BaseAPI<DeliveryItem, EmailService>, IEmailService, ICanBeEnabled
{
    private readonly ISetting<BusinessSetting> _businessSetting;
    private readonly ISetting<EmailingSetting> _emailingSetting;
    /// <summary>
    /// Each call gives a new scoped repository; only the private Enqueue uses it.
    /// </summary>
    private readonly Func<Repository<DeliveryItem>> _emailsFactory;
    /// <summary>
    /// Lazy, so the vendors and the job queue are resolved on first use and not when the service is
    /// built.
    /// </summary>
    private readonly Lazy<IEnumerable<IMailVendor>> _mailers;
    private readonly Lazy<IJobQueue> _queue;
    private readonly EmailTemplate[] _supportedTemplates;

    public EmailService(Factory factory, ISetting<BusinessSetting> businessSetting, ISetting<EmailingSetting> emailingSetting) : base(factory)
    {
        _businessSetting = businessSetting;
        _emailingSetting = emailingSetting;
        _emailsFactory = factory.NewScoped<Repository<DeliveryItem>>;
        _mailers = new Lazy<IEnumerable<IMailVendor>>(factory.New<IEnumerable<IMailVendor>>);
        _queue = new Lazy<IJobQueue>(factory.New<IJobQueue>);
        // The templates TemplatesService renders.
        _supportedTemplates = [EmailTemplate.EmailConfirmation, EmailTemplate.Simple, EmailTemplate.Custom, EmailTemplate.ForgetPassword, EmailTemplate.NewAccount, EmailTemplate.Invitation, EmailTemplate.PasswordReset, EmailTemplate.StudentApproved];
    }

    [DisplayName("Send Email #{0}")]
    public async Task Send(long emailId, CancellationToken cancellation)
    {
        try
        {
            // The global switch is checked first, so a disabled service fails here even if a
            // vendor setting is enabled.
            if (!_emailingSetting.Value.IsEnabled) throw new Error("Can not send emails: email service is not configured");

            // The order of the arms decides which vendor wins when several are enabled. With
            // Infobip and Azure Communication enabled and SendGrid off, Infobip is used.
            EmailSettingBase? mailerSetting = _emailingSetting.Value switch
            {
                { SendGrid.IsEnabled: true } => _emailingSetting.Value.SendGrid,
                { Infobip.IsEnabled: true } => _emailingSetting.Value.Infobip,
                { AzureCommunication.IsEnabled: true } => _emailingSetting.Value.AzureCommunication,
                _ => throw new Error("Can not send emails: unsupported mailer is configured")
            };

            // The runtime type of the chosen setting picks the vendor class. FirstOrDefault gives
            // null when no enabled vendor of that class is registered, which the next check turns
            // into an exception.
            IMailVendor? mailer = mailerSetting switch
            {
                SendGridSetting => _mailers.Value.OfType<SendGridVendor>().FirstOrDefault(e => e.IsEnabled),
                InfobipSetting => _mailers.Value.OfType<InfobipVendor>().FirstOrDefault(e => e.IsEnabled),
                AzureCommunicationSetting => _mailers.Value.OfType<AzureCommunicationVendor>().FirstOrDefault(e => e.IsEnabled),
                _ => throw new Error("Can not send emails: no mailer is configured")
            };
            
            ArgumentNullException.ThrowIfNull(mailer, nameof(mailer));
            Platform.Standard.Models.Error.ThrowIfNull(mailerSetting, nameof(mailerSetting));
            
            var delivery = await _factory.NewScoped<Repository<DeliveryItem>>().FirstAsync(emailId, cancellation);
            // A missing item, or one whose background job already has an Executed history entry,
            // is logged and skipped without throwing, so running the job again does not resend it.
            if (delivery is null || await _factory.NewScoped<Repository<BackgroundJob>>().AnyAsync(e => e.Id == delivery.BackgroundJobId && e.History.Any(v => v.State == ActionState.Executed), cancellation))
            {
                _logger.LogWarning(string.Format(Email__0__is_already_delivered_, emailId));
                return;
            }
            
            var recipient = await _factory.NewScoped<Repository<Account>>().FirstAsync(delivery!.AccountId, cancellation);

            // Any template outside the supported list fails with a message naming every supported
            // template.
            if (!_supportedTemplates.Contains(delivery.EmailDetails.Template))
                throw new ArgumentOutOfRangeException(nameof(delivery.EmailDetails.Template), delivery.EmailDetails.Template, $"{delivery.EmailDetails.Template} is not supported. Supported templates are: {string.Join(", ", _supportedTemplates)}");

            // If the vendor has its own template for this kind, the stored subject and body are
            // sent unchanged and mailerTemplate goes to the vendor. Otherwise TemplatesService
            // renders both, and a null result throws.
            if (!mailer.Templates.TryGetValue(delivery.EmailDetails.Template, out var mailerTemplate))
            {
                (delivery.EmailDetails.Subject, delivery.EmailDetails.Body) = await _factory.NewScoped<TemplatesService>().Render(delivery, cancellation);

                Platform.Standard.Models.Error.ThrowIfNull(delivery.EmailDetails.Subject, nameof(delivery.EmailDetails.Subject));
                Platform.Standard.Models.Error.ThrowIfNull(delivery.EmailDetails.Body, nameof(delivery.EmailDetails.Body));
            }

            // The sender is taken from the first non-null of: the item's From, the vendor
            // setting's From, the emailing From, then the business email. With only the business
            // email set, it is used.
            var support = delivery.EmailDetails.From ?? mailerSetting.From ?? _emailingSetting.Value.From ?? _businessSetting.Value.Email;
            if (support.IsEmpty()) throw new Error("Can not send emails: support email is not configured");

            // The sender name is the product name. The recipient's name and address come from the
            // account, not from the stored EmailDetails.
            await mailer.SendAsync(delivery.EmailDetails.Subject!, delivery.EmailDetails.Body!, new Address { Name = _businessSetting.Value.Product, Email = support }, new Address { Name = recipient.FullName, Email = recipient.Email! }, cc: null, mailerTemplate, cancellation).Throw();
        }
        catch (Exception ex)
        {
            // The exception is logged and rethrown, so the job that runs Send sees the failure.
            _logger.Error(ex);
            throw;
        }
    }

    public bool IsEnabled => _emailingSetting.Value.IsEnabled;
    
    /// <summary>
    /// Returns the job context even after an error, or null if the failure came before queueing.
    /// </summary>
    private async Task<JobContext?> Enqueue(DeliveryItem email, CancellationToken cancellation)
    {
        JobContext? context = null;
        
        try
        {
            // Makes sure EmailDetails exists before the referrer and host are written to it.
            email.EmailDetails ??= new EmailDeliveryDetails();
            // Values from the current request are used when present; otherwise both fall back to
            // the app link.
            email.EmailDetails.Referrer = this.ReferrerUrl() ?? _businessSetting.Value.AppLink;
            email.EmailDetails.Host = this.RequestHost() ?? _businessSetting.Value.AppLink;

            var db = _emailsFactory();

            // An Id of 0 marks an item that was never saved. It is added first because the queued
            // job is keyed by email.Id.
            if (email.Id == 0)
            {
                await db.AddAsync(email, cancellation).Throw();
            }

            // The lambda passes only the id, so Send reloads the item from the database when the
            // job runs. The id also numbers the job, and its name shows the humanized template.
            context = await _queue.Value.Enqueue(() => Send(email.Id, cancellation), options => options
                .WithNumber(email.Id)
                .Named(string.Format(Send_Email___0___1_, email.Id, email.EmailDetails.Template.Humanize()))
                .WithPriority(ActionPriority.High));

            // The job id is stored only on success. An item whose queueing failed keeps a null
            // BackgroundJobId and stays eligible for batch enqueueing.
            if (context!.Succeeded)
            {
                await db.Update(email!.Id)
                    .Set(e => e.BackgroundJobId, context.Id)
                    .SaveAsync(cancellation)
                    .Throw();
            }

            return context;
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so callers must check the returned context.
            _logger.LogError(ex, ex.Message);
            return context;
        }
    }

    /// <summary>
    /// Queues one delivery per recipient, one after another, and ignores each result.
    /// </summary>
    public async Task Enqueue(string subject, string body, Address[] recipients, CancellationToken cancellation)
    {
        foreach (var address in recipients)
        {
            // The nested EmailDetails initializer sets properties on the instance the DeliveryItem
            // already holds; it does not assign a new one.
            await Enqueue(new DeliveryItem
            {
                AccountId = address.Id,
                EmailDetails =
                {
                    Subject = subject,
                    Body = body,
                    Name = address.Name,
                    Email = address.Email,
                    Template = EmailTemplate.Simple
                }
            }, cancellation);
        }
    }

    /// <summary>
    /// Content comes from rendering the template with the given model when Send runs.
    /// </summary>
    public Task<JobContext?> Enqueue(long accountId, EmailTemplate template, object model, CancellationToken cancellation) => Enqueue(new DeliveryItem { AccountId = accountId, EmailDetails = new EmailDeliveryDetails { Template = template, Model = model } }, cancellation);

    public Task<JobContext?> Enqueue(long accountId, string subject, string body, CancellationToken cancellation) => Enqueue(new DeliveryItem { AccountId = accountId, EmailDetails = new EmailDeliveryDetails { Subject = subject, Body = body, Template = EmailTemplate.Simple } }, cancellation);

    /// <summary>
    /// Like the model overload but with no model, so the template is rendered without one.
    /// </summary>
    public Task<JobContext?> Enqueue(long accountId, EmailTemplate template, CancellationToken cancellation) => Enqueue(new DeliveryItem { AccountId = accountId, EmailDetails = new EmailDeliveryDetails { Template = template } }, cancellation);

    public async Task<IActionResult> Enqueue(DeliveryBatch deliveryBatch, CancellationToken cancellation)
    {
        try
        {
            IActionResult? result = null;

            // Only items in this batch that have no job yet are picked, so calling this again does
            // not queue twice.
            var deliveries = await _factory.NewScoped<Repository<DeliveryItem>>()
                .Where(e => e.BatchId == deliveryBatch.Id && e.BackgroundJobId == null)
                .ToListAsync(cancellation);

            foreach (var delivery in deliveries)
            {
                // Goes through the id overload, which loads each item again before queueing it.
                var deliveryResult = await Enqueue(delivery.Id, cancellation);
                // Once result holds a failure the condition is false, so later results cannot
                // replace it. For ok, fail, ok the outcome is fail.
                if (result == null || !result.IsFailure())
                    result = deliveryResult;
            }

            // The result is the first failure, or else the last delivery's. An empty batch yields Ok.
            return result ?? Ok;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return Error(ex);
        }
    }

    public async Task<IActionResult> Enqueue(long deliveryId, CancellationToken cancellation)
    {
        try
        {
            // A successful queue answers OkAt with the delivery id. A null or failed context gives
            // its error, or a generic one when there is none.
            var delivery = await _factory.NewScoped<Repository<DeliveryItem>>().FirstAsync(deliveryId, cancellation);
            var action = await Enqueue(delivery, cancellation);
            return action?.Succeeded == true ? OkAt((galneTra.Platform.Standard.Models.Identifier.Id)deliveryId) : Error(action?.Error ?? new Error("Failed to enqueue email"));
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return Error(ex);
        }
    }
}
