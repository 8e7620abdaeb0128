// Stand-in for the Azure.Communication.Email package: posts the message as JSON to <endpoint>/emails:send, signed
// with the access key (HMAC-SHA256), and with WaitUntil.Completed polls the operation until it ends.
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Azure.Communication.Email;

public class EmailClient(Uri endpoint, AzureKeyCredential credential)
{
    const string ApiVersion = "2023-03-31";
    static readonly HttpClient Http = new();
    string Base => endpoint.AbsoluteUri.TrimEnd('/');

    public async Task<EmailSendOperation> SendAsync(WaitUntil wait, EmailMessage message, CancellationToken cancellationToken = default)
    {
        // Only the subject, the HTML body, To and CC are sent. The package's EmailMessage also
        // carries plain text, BCC, reply-to addresses, attachments and headers, which this stub
        // neither models nor sends.
        var body = new JsonObject
        {
            ["senderAddress"] = message.SenderAddress,
            ["content"] = new JsonObject { ["subject"] = message.Content.Subject, ["html"] = message.Content.Html },
            ["recipients"] = new JsonObject { ["to"] = Addresses(message.Recipients.To), ["cc"] = Addresses(message.Recipients.CC) },
        }.ToJsonString();

        var (result, location, retryAfter) = await Send(HttpMethod.Post, new Uri($"{Base}/emails:send?api-version={ApiVersion}"), body, cancellationToken);
        location ??= new Uri($"{Base}/emails/operations/{result.Id}?api-version={ApiVersion}");
        while (wait == WaitUntil.Completed && result.Status is EmailSendStatus.NotStarted or EmailSendStatus.Running)
        {
            await Task.Delay(retryAfter, cancellationToken);
            (result, _, retryAfter) = await Send(HttpMethod.Get, location, "", cancellationToken);
        }
        return new EmailSendOperation(result);
    }

    static JsonArray Addresses(IEnumerable<EmailAddress> list) =>
        new(list.Select(a => (JsonNode)new JsonObject { ["address"] = a.Address, ["displayName"] = a.DisplayName }).ToArray());

    async Task<(EmailSendResult, Uri, TimeSpan)> Send(HttpMethod method, Uri uri, string body, CancellationToken token)
    {
        using var request = new HttpRequestMessage(method, uri);
        if (method == HttpMethod.Post)
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
        Sign(request, body);

        // Each request goes out once. The package sends through the Azure.Core pipeline, which
        // retries transient failures.
        using var response = await Http.SendAsync(request, token);
        var text = await response.Content.ReadAsStringAsync(token);
        var json = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
        var error = json?["error"];
        if (!response.IsSuccessStatusCode)
            throw new RequestFailedException((int)response.StatusCode, (string)error?["message"] ?? $"{(int)response.StatusCode} {response.ReasonPhrase}: {text}",
                (string)error?["code"], null);

        var status = Enum.TryParse<EmailSendStatus>((string)json?["status"], true, out var s) ? s : EmailSendStatus.Running;
        if (status == EmailSendStatus.Failed && error is not null)
            throw new RequestFailedException((int)response.StatusCode, (string)error["message"], (string)error["code"], null);
        var retryAfter = response.Headers.RetryAfter?.Delta ?? TimeSpan.FromSeconds(1);
        var location = response.Headers.TryGetValues("Operation-Location", out var values) ? new Uri(values.First()) : null;
        return (new EmailSendResult((string)json?["id"], status), location, retryAfter);
    }

    // Communication Services HMAC: the signed string is "VERB\npath?query\ndate;host;content-hash".
    void Sign(HttpRequestMessage request, string body)
    {
        var date = DateTimeOffset.UtcNow.ToString("r");
        var hash = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(body)));
        var toSign = $"{request.Method.Method}\n{request.RequestUri!.PathAndQuery}\n{date};{request.RequestUri.Authority};{hash}";
        var signature = Convert.ToBase64String(HMACSHA256.HashData(Convert.FromBase64String(credential.Key), Encoding.UTF8.GetBytes(toSign)));
        request.Headers.Add("x-ms-date", date);
        request.Headers.Add("x-ms-content-sha256", hash);
        request.Headers.Authorization = new AuthenticationHeaderValue("HMAC-SHA256", $"SignedHeaders=x-ms-date;host;x-ms-content-sha256&Signature={signature}");
    }
}
