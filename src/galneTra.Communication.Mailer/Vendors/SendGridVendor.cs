/*
 * Sends email through SendGrid, either as rendered HTML or as a dynamic template filled from
 * key/value parameters. The public SendAsync handles HTML. The private overload handles templates
 * and is reached through SendGridContext, a fluent builder started by From. The builder collects
 * sender, recipients, subject, body, template id and parameters, then picks the overload. Both
 * paths apply the configured sender override, treat only HTTP 202 Accepted as success, and turn
 * failures into logged error results.
 */
#nullable enable
using System.Net;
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
using SendGrid;
using SendGrid.Helpers.Mail;

namespace galneTra.Communication.Mailer.Vendors;

public class SendGridVendor : BaseAPI<SendGridVendor>, IMailVendor
{
    private readonly EmailingSetting _emailingSetting;

    public SendGridVendor(EmailingSetting emailingSetting, Factory factory) : base(factory)
    {
        _emailingSetting = emailingSetting;
    }

    public bool IsEnabled => _emailingSetting?.SendGrid?.IsEnabled ?? false;
    public Dictionary<EmailTemplate, string?> Templates => _emailingSetting?.SendGrid?.Templates ?? [];

    private async Task<IActionResult> SendAsync(string? subject, string templateId, Address from, Address to, Address? cc = null,
        List<(string Key, string? Value)>? @params = null, CancellationToken token = default)
    {
        try
        {
            // from.Name is read first, so a context sent without From fails here with a null
            // reference, and the catch turns that into an error result.
            from = new()
            {
                Name = from.Name,
                Email = _emailingSetting.SendGrid.From ?? from.Email
            };

            var client = new SendGridClient(_emailingSetting.SendGrid.Secret);
            var emailMessage = new SendGridMessage();

            // The subject is set only when NotEmpty holds; otherwise the message carries no
            // subject of its own.
            if (subject.NotEmpty())
                emailMessage.SetSubject(subject);

            if (cc is not null)
                emailMessage.AddCc(cc.Email, cc.Name);

            emailMessage.SetFrom(from.Email, from.Name);
            emailMessage.AddTo(to.Email, to.Name);
            emailMessage.SetTemplateId(templateId);

            // Parameters become the template's dynamic data. Dictionary.Add throws on a repeated
            // or null key, such as two ("name", …) pairs, and that exception ends in an error
            // result.
            Dictionary<string?, string?> payload = [];
            if (@params is not null)
                foreach ((string? k, string? v) in @params)
                    payload.Add(k, v);

            emailMessage.SetTemplateData(payload);

            var response = await client.SendEmailAsync(emailMessage, token);

            // SendGrid answers 202 Accepted when it takes the message for delivery. Any other
            // status is thrown, with the status name and the response body as its text.
            if (response.StatusCode == HttpStatusCode.Accepted)
                return Ok;

            var err = response.StatusCode.ToString();
            var content = await response.Body.ReadAsStringAsync(token);

            throw new Error(err, content);
        }
        catch (Exception exc)
        {
            _logger.Error(exc);
            return Error(exc);
        }
    }

    /// <summary>
    /// Entry point for the fluent builder; template sends are reachable only this way.
    /// </summary>
    public SendGridContext From(Address from) => new SendGridContext(this).From(from);

    public async Task<IActionResult> SendAsync(string? subject, string? htmlMessage, Address from, Address to, Address? cc = null, string? templateId = null,
        CancellationToken token = default)
    {
        try
        {
            from = new()
            {
                Name = from.Name,
                Email = _emailingSetting.SendGrid.From ?? from.Email
            };

            var client = new SendGridClient(_emailingSetting.SendGrid.Secret);
            var emailMessage = new SendGridMessage();

            if (subject.NotEmpty())
                emailMessage.SetSubject(subject);

            if (cc is not null)
                emailMessage.AddCc(cc.Email, cc.Name);

            emailMessage.SetFrom(from.Email, from.Name);
            emailMessage.AddTo(to.Email, to.Name);
            // On the HTML path, the body goes in as text/html content and no template id is set.
            emailMessage.AddContent(MimeType.Html, htmlMessage);

            var response = await client.SendEmailAsync(emailMessage, token);

            if (response.StatusCode == HttpStatusCode.Accepted)
                return Ok;

            var err = response.StatusCode.ToString();
            var content = await response.Body.ReadAsStringAsync(token);

            throw new Error(err, content);
        }
        catch (Exception exc)
        {
            _logger.Error(exc);
            return Error(exc);
        }
    }

    #region Context

    /// <summary>
    /// Holds the values for one send. Each setter overwrites its field and returns the same
    /// instance, so calls can come in any order and the last one wins.
    /// </summary>
    public record SendGridContext
    {
        private readonly SendGridVendor _vendor;
        private Address? _cc;
        private Address? _from;
        private string? _htmlMessage;
        private List<(string Key, string? Value)>? _params;
        private string? _subject;
        private string? _templateId;
        private Address? _to;

        internal SendGridContext(SendGridVendor vendor)
        {
            _vendor = vendor;
        }

        public SendGridContext From(Address from)
        {
            _from = from;
            return this;
        }

        public SendGridContext To(Address to)
        {
            _to = to;
            return this;
        }

        public SendGridContext Cc(Address cc)
        {
            _cc = cc;
            return this;
        }

        public SendGridContext Subject(string subject)
        {
            _subject = subject;
            return this;
        }

        public SendGridContext Body(string htmlMessage)
        {
            _htmlMessage = htmlMessage;
            return this;
        }

        public SendGridContext TemplateId(string templateId)
        {
            _templateId = templateId;
            return this;
        }

        public SendGridContext Params(List<(string Key, string? Value)> @params)
        {
            _params = @params;
            return this;
        }

        public async Task<IActionResult> SendAsync(CancellationToken token = default)
        {
            // A set template id selects the private template overload. Otherwise the sixth
            // argument is the null template id string, which binds to the public HTML overload, so
            // Params are dropped and Body is used.
            if (_templateId is not null)
                return await _vendor.SendAsync(_subject!, _templateId, _from!, _to!, _cc, _params, token);

            return await _vendor.SendAsync(_subject!, _htmlMessage, _from!, _to!, _cc, _templateId, token);
        }
    }

    #endregion
}
