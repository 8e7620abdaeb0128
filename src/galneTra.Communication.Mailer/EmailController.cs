/*
 * Renders an email template to HTML for preview and reports whether email sending is enabled.
 * Render loads the account matching _account.Id, wraps its details and the template in an
 * in-memory DeliveryItem, and passes that to TemplatesService.Render. IsConfigured is an action
 * that reads the flag from the injected email service.
 */
using galneTra.Data.Templates;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

using galneTra.Communication.Standard.Defs;

namespace galneTra.Communication.Mailer
{
	public class EmailController : ApiController<DeliveryItem, DeliveryItemModel, EmailController>
	{
		private TemplatesService _templates;

		public EmailController(Factory factory, TemplatesService templates) : base(factory)
			=>
			_templates = templates;

		/// <summary>
		/// NonAction stops MVC from routing requests to this method, so only other code can call
		/// it.
		/// </summary>
		[NonAction]
		public async Task<IActionResult> Render(EmailTemplate template, CancellationToken token)
		{
			// FirstAsync throws if no account matches, so Render never reaches the template
			// without one.
			Platform.Models.Security.Identity.Account actor = await _repository.Of<Platform.Models.Security.Identity.Account>(true).FirstAsync(u => u.Id == _account.Id, token);
			// This delivery is only built to feed the renderer and is not added to the repository
			// here.
			var delivery = new DeliveryItem
			{
				AccountId = _account.Id,
				EmailDetails = new EmailDeliveryDetails
				{
						Email = actor?.Email,
						Name = actor?.FullName,
						Referrer = this.ReferrerUrl(),
						Host = this.RequestHost(),
						Template = template
				}
			};
			(_, var html) = await _templates.Render(delivery, token);
			// Only the HTML half of the render result is returned, as a text/html response.
			return Content(html, "text/html");
		}

		/// <summary>
		/// The email service is resolved from dependency injection for this request.
		/// </summary>
		public async Task<bool> IsConfigured([FromServices] IEmailService emailService, CancellationToken token) =>
			emailService.IsEnabled;
	}
}
