/*
 * Plain mutable holder for an email delivery: recipient, a subject and body or a template with an
 * untyped model, sender fields and two URIs.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.ViewModels.Communication.Deliveries.Details;

/// <summary>
/// No equality override, so it is compared by reference.
/// </summary>
public class EmailDeliveryDetails
{
    public string? Email { get; set; }
    public string? Name { get; set; }

    public string? Subject { get; set; }
    public string? Body { get; set; }
    public EmailTemplate Template { get; set; }
    public object? Model { get; set; }
    public string? From { get; set; }
    public string? ReplyTo { get; set; }
    public Uri?    Referrer { get; set; }
    public Uri?    Host { get; set; }
}
