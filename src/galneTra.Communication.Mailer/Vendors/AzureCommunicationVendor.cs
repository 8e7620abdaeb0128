/*
 * Sends one HTML email through Azure Communication Services for the mail vendor contract.
 * SendAsync checks its inputs, builds a client from the AzureCommunication settings through
 * CreateEmailClient, assembles content and recipients, and waits for the send to finish before
 * judging it. Failures inside SendAsync, including missing settings, are logged and come back as
 * an error result rather than an exception.
 */
#nullable enable
using galneTra.Platform.API;
using galneTra.Communication.Standard.Defs;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;
using Azure;
using Azure.Communication.Email;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

#pragma warning disable IDE0290, CA1848

namespace galneTra.Communication.Mailer.Vendors;

public class AzureCommunicationVendor : BaseAPI<AzureCommunicationVendor>, IMailVendor
{
    private readonly EmailingSetting _emailingSetting;

    public AzureCommunicationVendor(EmailingSetting emailingSetting, Factory factory) : base(factory)
    {
        _emailingSetting = emailingSetting;
    }

    /// <summary>
    /// A null setting object or a missing AzureCommunication section reads as disabled instead of
    /// throwing.
    /// </summary>
    public bool IsEnabled => _emailingSetting?.AzureCommunication?.IsEnabled ?? false;
    public Dictionary<EmailTemplate, string?> Templates => _emailingSetting?.AzureCommunication?.Templates ?? [];

    public async Task<IActionResult> SendAsync(string? subject, string? htmlMessage, Address from, Address to, Address? cc = null, string? templateId = null,
        CancellationToken token = default)
    {
        try
        {
            ArgumentNullException.ThrowIfNull(subject);
            ArgumentNullException.ThrowIfNull(htmlMessage);
            ArgumentNullException.ThrowIfNull(from.Name);
            ArgumentNullException.ThrowIfNull(from.Email);
            ArgumentNullException.ThrowIfNull(to);

            from = new Address { Name = from.Name, Email = from.Email };

            // A new client is built for each send; a missing Key or Secret throws here, inside the
            // try, so it comes back as an error result.
            var emailClient = CreateEmailClient();

            var emailContent = new EmailContent(subject)
            {
                Html = htmlMessage
            };

            var toAddresses = new List<EmailAddress> { new(to.Email, to.Name) };
            var recipients = new EmailRecipients(toAddresses);

            // Only one cc is supported; when it is given, the recipients are rebuilt from the same
            // To list plus that cc.
            if (cc != null)
                recipients = new EmailRecipients(toAddresses, new List<EmailAddress> { new(cc.Email, cc.Name) });

            var emailMessage = new EmailMessage(from.Email, recipients, emailContent);

            // WaitUntil.Completed makes the await return only after the operation has completed,
            // so the Status checked below is not an in-progress state.
            var sendOperation = await emailClient.SendAsync(WaitUntil.Completed, emailMessage, token);

            if (sendOperation.HasValue && sendOperation.Value.Status == EmailSendStatus.Succeeded)
                return Ok;

            // A status other than Succeeded is thrown as an Error, then caught by the general
            // handler below, logged and returned; a missing value reports as Unknown.
            throw new Error(sendOperation.Value?.Status.ToString() ?? "Unknown", "Email send operation did not succeed");
        }
        catch (RequestFailedException requestFailedExc)
        {
            _logger.Error(requestFailedExc);
            // The service's error code is preferred, and the HTTP status number is the fallback; a
            // 401 with no code yields "401".
            return Error(new Error(requestFailedExc.ErrorCode ?? requestFailedExc.Status.ToString(), requestFailedExc.Message));
        }
        catch (Exception exc)
        {
            _logger.Error(exc);
            return Error(exc);
        }
    }

    private EmailClient CreateEmailClient()
    {
        var azureCommunicationSetting = _emailingSetting.AzureCommunication;
        ArgumentNullException.ThrowIfNull(azureCommunicationSetting);
        ArgumentNullException.ThrowIfNull(azureCommunicationSetting.Key);
        ArgumentNullException.ThrowIfNull(azureCommunicationSetting.Secret);

        // Key becomes the endpoint Uri, and Secret is wrapped as the access key credential.
        return new(new(azureCommunicationSetting.Key), new AzureKeyCredential(azureCommunicationSetting.Secret));
    }
}
