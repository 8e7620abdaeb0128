/*
 * Sends one HTML email through the Infobip API for the mail vendor contract. Connection settings
 * are read lazily on the first send, and a configured sender may replace the caller's. The first
 * returned message status decides success. Any failure is logged and returned as an error result
 * instead of being thrown.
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
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Infobip.Api.SDK;
using Infobip.Api.SDK.Email.Models;

namespace galneTra.Communication.Mailer.Vendors;

public class InfobipVendor : BaseAPI<InfobipVendor>, IMailVendor
{
    private readonly Lazy<ApiClientConfiguration> _configuration;
    private readonly EmailingSetting _emailingSetting;

    public InfobipVendor(EmailingSetting emailingSetting, Factory factory) : base(factory)
    {
        _emailingSetting = emailingSetting;
        // The configuration is built on first use, so a missing Infobip section fails at the first
        // send, inside its try, rather than in the constructor. Lazy then keeps that failure and
        // returns it for later sends.
        _configuration = new(() => new(emailingSetting.Infobip.Uri.AbsoluteUri, emailingSetting.Infobip.Secret));
    }

    public bool IsEnabled => _emailingSetting?.Infobip?.IsEnabled ?? false;
    // Infobip is sent rendered HTML only (SendAsync ignores templateId), so it holds no provider templates.
    public Dictionary<EmailTemplate, string?> Templates => [];

    public async Task<IActionResult> SendAsync(string? subject, string? htmlMessage, Address from, Address to, Address? cc = null, string? templateId = null,
        CancellationToken token = default)
    {
        try
        {
            ArgumentNullException.ThrowIfNull(subject);
            ArgumentNullException.ThrowIfNull(htmlMessage);
            ArgumentNullException.ThrowIfNull(to);

            // When Infobip.From is configured, it replaces the caller's sender email.
            from = new()
            {
                Name = from.Name,
                Email = _emailingSetting?.Infobip?.From ?? from.Email
            };

            var infobipClient = new InfobipApiClient(_configuration.Value);

            var response = await infobipClient.Email.SendFullyFeaturedEmail(new(
                    from: from.Email,
                    to: to.Email,
                    subject: subject,
                    cc: cc?.Email,
                    html: htmlMessage
                ),
                token
            );

            var message = response.Messages.FirstOrDefault();
            // Success requires the first returned message to be in PENDING_ENROUTE. Any other
            // status, or no message at all, is thrown, caught below and returned as an error.
            if (message?.Status?.Name == "PENDING_ENROUTE")
                return Ok;

            throw new Error(message?.Status?.Name, message?.Status?.Description ?? "No email response from Infobip");
        }
        catch (Exception exc)
        {
            _logger.Error(exc);
            return Error(exc);
        }
    }
}
