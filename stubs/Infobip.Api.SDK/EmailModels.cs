// Stand-in for the Infobip.Api.SDK package: the e-mail request sent and the statuses answered.
namespace Infobip.Api.SDK.Email.Models;

public class SendEmailRequest(string from, string to, string subject, string cc = null, string html = null)
{
    public string From { get; } = from;
    public string To { get; } = to;
    public string Subject { get; } = subject;
    public string Cc { get; } = cc;
    public string Html { get; } = html;
}

public class SendEmailResponse
{
    public List<SendEmailMessage> Messages { get; set; } = [];
}

public class SendEmailMessage
{
    public SendEmailStatus Status { get; set; }
}

public class SendEmailStatus
{
    public string Name { get; set; }
    public string Description { get; set; }
}
