/*
 * Declares a switchable mail sender that also carries email templates; sending takes HTML, from
 * and to addresses, and an optional copy address and template id.
 */
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Communication.Standard.Defs;

public interface IMailVendor : ICanBeEnabled, IHaveEmailTemplates
{
    Task<IActionResult> SendAsync(string subject, string htmlMessage, Address from, Address to, Address cc = null, string templateId = null, CancellationToken token = default);
}
