using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Communication;

/// <summary>
/// Represents the details required for delivering an email, including recipient information, content, and sender data.
/// </summary>
/// <remarks>
/// This class encapsulates all essential components needed to send an email. It includes basic information
/// like recipient address and subject, as well as more advanced options like templates for reusable content and sender-specific settings (e.g., reply-to or referrer addresses). This makes it suitable for both simple notifications and complex automated communications.
/// Example usage:
/// <code language="csharp"><![CDATA[
/// var emailDetails = new EmailDeliveryDetails
/// {
///     Email = "parent@example.com",
///     Name = "Parent Name",
///     Subject = "Monthly Newsletter",
///     Body = "Welcome to our monthly update...",
///     From = "no-reply@school.example",
///     ReplyTo = "principal@school.example"
/// };
/// ]]></code>
/// </remarks>
public class EmailDeliveryDetails
{
    /// <summary>
    /// Gets or sets the email address of the intended recipient.
    /// </summary>
    public string Email { get; set; }
    
    /// <summary>
    /// Gets or sets the name of the person or entity receiving this email.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// Gets or sets the subject line for the email.
    /// </summary>
    public string Subject { get; set; }
    
    /// <summary>
    /// Gets or sets the main content/body of the email message.
    /// </summary>
    public string Body { get; set; }
    
    /// <summary>
    /// Gets or sets the email template identifier to use for formatting.
    /// </summary>
    public global::galneTra.Platform.Standard.Models.Shared.Enums.EmailTemplate Template { get; set; }
    
    /// <summary>
    /// Gets or sets the model object for template rendering.
    /// </summary>
    [NotMapped]
    public object Model { get; set; }

    #region solution

    /// <summary>
    /// Gets or sets the sender email address.
    /// </summary>
    public string From { get; set; }
    
    /// <summary>
    /// Gets or sets the reply-to email address.
    /// </summary>
    public string ReplyTo { get; set; }
    
    /// <summary>
    /// Gets or sets the referrer URI.
    /// </summary>
    public Uri Referrer { get; set; }
    
    /// <summary>
    /// Gets or sets the host URI.
    /// </summary>
    public Uri Host { get; set; }
    
    #endregion
}
