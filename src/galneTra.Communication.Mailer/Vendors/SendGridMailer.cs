/*
 * Sends e-mail through SendGrid using a fluent context. From creates a fresh SendGridContext, and
 * every later setter stores its value on that same instance. The context's SendAsync then calls
 * one of the two private SendAsync overloads. Each send builds a new client from the configured
 * API key, and only a 202 Accepted response counts as success. Any other status is thrown as an
 * Error carrying the status and response body, then caught, logged and returned as an error
 * result.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using Microsoft.Extensions.Logging;
using SendGrid;
using SendGrid.Helpers.Mail;
using System.Net;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Telemetry;

namespace galneTra.Communication.Mailer.Vendors;

public class SendGridMailer : BaseAPI<SendGridMailer>
{
	private readonly EmailingSetting _emailingSetting;
	
	public SendGridMailer(EmailingSetting emailingSetting, ILogger<SendGridMailer> logger, Factory factory) : base(factory)
	{
		_emailingSetting = emailingSetting;
	}
	
	private async Task<IActionResult> SendAsync(
		string? subject,
		string htmlMessage,
		Address from,
		Address to,
		Address? cc = null,
		CancellationToken token = default
	)
	{
		try
		{
			var client = new SendGridClient(_emailingSetting.SendGrid.ApiKey);
			var message = new SendGridMessage();
			// The subject is applied only when NotEmpty holds for it, so a null subject is never
			// passed to SetSubject.
			if (subject.NotEmpty()) message.SetSubject(subject);
			if(cc != null) message.AddCc(cc.Email, cc.Name);
			message.SetFrom(from.Email, from.Name);
			message.AddTo(to.Email, to.Name);
			message.AddContent(MimeType.Html, htmlMessage);
			
			var response = await client.SendEmailAsync(message, token);
			// Only 202 counts as success, so even a 200 OK goes down the error path.
			if (response.StatusCode == HttpStatusCode.Accepted) return Ok();
			
			var statusCode = response.StatusCode.ToString();
			var body = await response.Body.ReadAsStringAsync(token);
			// Throwing inside the try sends bad statuses through the same catch as client
			// exceptions, so both are logged and returned alike.
			throw new Error(statusCode, body);
		}
		catch (Exception e)
		{
			_logger.Error(e);
			return Error(e);
		}
	}
	
	private async Task<IActionResult> SendAsync(
		string? subject,
		string templateId,
		Address from,
		Address to,
		Address? cc = null,
		List<(string, string)>? @params = null,
		CancellationToken token = default
	)
	{
		try
		{
			var client = new SendGridClient(_emailingSetting.SendGrid.ApiKey);
			var message = new SendGridMessage();
			if (subject.NotEmpty()) message.SetSubject(subject);
			if(cc != null) message.AddCc(cc.Email, cc.Name);
			message.SetFrom(from.Email, from.Name);
			message.AddTo(to.Email, to.Name);
			message.SetTemplateId(templateId);
			// Template data is always set, and it is an empty dictionary when no params were
			// given.
			var dataList = new Dictionary<string, string>();
			if(@params != null)
				foreach (var (key, value) in @params)
					dataList.Add(key, value);
			message.SetTemplateData(dataList);
			
			var response = await client.SendEmailAsync(message, token);
			if (response.StatusCode == HttpStatusCode.Accepted) return Ok();
			
			var statusCode = response.StatusCode.ToString();
			var body = await response.Body.ReadAsStringAsync(token);
			throw new Error(statusCode, body);
		}
		catch (Exception e)
		{
			_logger.Error(e);
			return Error(e);
		}
	}

	/// <summary>
	/// Each call starts a new context, so separate sends never share builder state.
	/// </summary>
	public SendGridContext From(Address from) => new SendGridContext(this).From(from);
	
	public record SendGridContext
	{
		private readonly SendGridMailer _mailer;
		
		internal SendGridContext(SendGridMailer mailer) => _mailer = mailer;

		private Address _cc;
		private Address _from;
		private string _htmlMessage;
		private List<(string, string)>? _params;
		private string? _subject;
		private string _templateId;
		private Address _to;
	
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

		public SendGridContext Params(List<(string, string)>? @params)
		{
			_params = @params;
			return this;
		}

		public async Task<IActionResult> SendAsync(CancellationToken token = default)
		{
			// A non-null template id selects the template overload, and any Body value is then
			// ignored. Without one, the HTML overload runs, even if Body was never set.
			return _templateId != null
				? await _mailer.SendAsync(_subject, _templateId, _from, _to, _cc, _params, token)
				: await _mailer.SendAsync(_subject, _htmlMessage, _from, _to, _cc, token);
		}
		
	}
}
