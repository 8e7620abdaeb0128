// Stand-in for the Azure.Communication.Email package: the message, its parts and the send result.
namespace Azure.Communication.Email;

public class EmailAddress(string address, string displayName = null)
{
    public string Address { get; } = address;
    public string DisplayName { get; } = displayName;
}

public class EmailRecipients(IEnumerable<EmailAddress> to = null, IEnumerable<EmailAddress> cc = null)
{
    public IList<EmailAddress> To { get; } = to?.ToList() ?? [];
    public IList<EmailAddress> CC { get; } = cc?.ToList() ?? [];
}

public class EmailContent(string subject)
{
    public string Subject { get; } = subject;
    public string Html { get; set; }
}

public class EmailMessage(string senderAddress, EmailRecipients recipients, EmailContent content)
{
    public string SenderAddress { get; } = senderAddress;
    public EmailRecipients Recipients { get; } = recipients;
    public EmailContent Content { get; } = content;
}

public enum EmailSendStatus { NotStarted, Running, Succeeded, Failed, Canceled }

public class EmailSendResult(string id, EmailSendStatus status)
{
    public string Id { get; } = id;
    public EmailSendStatus Status { get; } = status;
}

/// <summary>A send in progress or finished; it has a value once the service gave a final status.</summary>
public class EmailSendOperation(EmailSendResult value)
{
    public EmailSendResult Value { get; } = value;
    public bool HasValue => Value is { Status: not (EmailSendStatus.NotStarted or EmailSendStatus.Running) };
}
