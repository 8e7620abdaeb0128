// Stand-in for the e-mail gateways (056), the SMS gateways (057) and the AI chat server (014). Each gateway answers
// under its own path prefix, so its address setting is this server's address plus that prefix. A message that carries
// the gateway's credentials, a recipient and (for SMS) a text is kept (kinds "emails" and "sms") and answered as sent;
// anything else is refused (401 or 400) as the gateway would.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json.Nodes;

namespace galneTra.StandIns;

static class Gateways
{
    public static void Map(WebApplication app, Store store)
    {
        // Infobip e-mail (056 InfobipVendor through stubs/Infobip.Api.SDK): POST {Emailing:Infobip:Uri}/email/3/send, a
        // multipart form (from, to, cc, subject, html) with "Authorization: App {Secret}". Answered PENDING_ENROUTE,
        // which the vendor takes as sent.
        app.MapPost("/infobip/email/3/send", async (HttpRequest request) =>
        {
            if (request.Credential("App") is "")
                return Ask.Unauthorized("An Infobip API key is expected (Authorization: App ...).");
            if (!request.HasFormContentType)
                return Ask.BadRequest("A multipart form is expected.");
            var form = await request.ReadFormAsync();
            if (string.IsNullOrWhiteSpace(form["to"]))
                return Ask.BadRequest("A recipient (to) is expected.");
            var (_, id) = store.Keep("emails", Email("infobip", form["from"], form["to"], form["cc"], form["subject"], form["html"]));
            var status = new JsonObject
            {
                ["groupId"] = 1, ["groupName"] = "PENDING", ["id"] = 26, ["name"] = "PENDING_ENROUTE",
                ["description"] = "Message sent to next instance"
            };
            var sent = new JsonObject { ["to"] = form["to"].ToString(), ["messageId"] = id, ["status"] = status };
            return Results.Json(new JsonObject { ["messages"] = new JsonArray(sent) });
        });

        // Azure Communication e-mail (056 AzureCommunicationVendor through stubs/Azure.Communication.Email): POST
        // {Emailing:AzureCommunication:Key}/emails:send?api-version=.. with {senderAddress, content {subject, html},
        // recipients {to, cc: [{address, displayName}]}}, HMAC-SHA256 signed. Answered 202 Succeeded, so the client
        // need not poll; the operation reads back the same.
        app.MapPost("/azure/emails:send", async (HttpRequest request) =>
        {
            if (request.Credential("HMAC-SHA256") is "")
                return Ask.Unauthorized("A signed request is expected (Authorization: HMAC-SHA256 ...).");
            if (await request.JsonBody() is not { } message)
                return Ask.BadRequest("An e-mail message is expected.");
            string Addresses(string list) =>
                string.Join(", ", message["recipients"].Array(list).Select(e => e.Text("address")));
            if (Addresses("to") is "")
                return Ask.BadRequest("A recipient is expected.");
            var (_, id) = store.Keep("emails", Email("azure", message.Text("senderAddress"), Addresses("to"), Addresses("cc"),
                message["content"].Text("subject"), message["content"].Text("html")));
            request.HttpContext.Response.Headers["Operation-Location"] =
                $"{request.Scheme}://{request.Host}/azure/emails/operations/{id}?api-version={request.Query["api-version"]}";
            return Results.Json(new JsonObject { ["id"] = id, ["status"] = "Succeeded" }, statusCode: 202);
        });
        app.MapGet("/azure/emails/operations/{id}", (string id) =>
            store.All("emails").Any(e => e.Text("id") == id)
                ? Results.Json(new JsonObject { ["id"] = id, ["status"] = "Succeeded" })
                : Results.Problem(statusCode: 404, title: "Not Found", detail: $"No e-mail operation {id}."));

        // SendGrid e-mail (056 SendGridVendor through the SendGrid package): POST {host}/v3/mail/send with
        // "Authorization: Bearer {Secret}" and {from, subject, personalizations [{to, cc}], content [{type, value}],
        // template_id}. One message kept per personalization; answered 202 Accepted.
        app.MapPost("/sendgrid/v3/mail/send", async (HttpRequest request) =>
        {
            if (request.Credential("Bearer") is "")
                return Ask.Unauthorized("A SendGrid API key is expected (Authorization: Bearer ...).");
            if (await request.JsonBody() is not { } mail)
                return Ask.BadRequest("A mail is expected.");
            string Addresses(JsonNode personalization, string list) =>
                string.Join(", ", personalization.Array(list).Select(e => e.Text("email")));
            if (!mail.Array("personalizations").Any(e => Addresses(e, "to") is not ""))
                return Ask.BadRequest("A personalization with a recipient is expected.");
            var html = mail.Array("content").FirstOrDefault(e => e.Text("type") == "text/html").Text("value");
            foreach (var personalization in mail.Array("personalizations"))
            {
                var email = Email("sendgrid", mail["from"].Text("email"), Addresses(personalization, "to"), Addresses(personalization, "cc"),
                    personalization.Text("subject") ?? mail.Text("subject"), html);
                email["template_id"] = mail.Text("template_id");
                store.Keep("emails", email);
            }
            return Results.StatusCode(202);
        });

        // Infobip SMS (057 InfobipSmsVendor): POST {Sms:InfoBip:Uri}/sms/2/text/advanced with {messages [{sender,
        // destinations [{to}], content}]} and "Authorization: App {profile Secret}". One message kept per destination,
        // answered PENDING in the names the vendor reads (the server's JSON settings: snake_case).
        app.MapPost("/infobip/sms/2/text/advanced", async (HttpRequest request) =>
        {
            if (request.Credential("App") is "")
                return Ask.Unauthorized("An Infobip API key is expected (Authorization: App ...).");
            var sent = new JsonArray();
            foreach (var message in (await request.JsonBody()).Array("messages"))
                foreach (var to in message.Array("destinations").Select(e => e.Text("to")).Where(e => !string.IsNullOrWhiteSpace(e)))
                {
                    if (string.IsNullOrEmpty(message.Text("content")))
                        continue;
                    var (_, id) = store.Keep("sms", Sms("infobip", message.Text("sender"), to, message.Text("content")));
                    var status = new JsonObject
                    {
                        ["group_id"] = 1, ["group_name"] = "PENDING", ["id"] = 26, ["name"] = "PENDING_ENROUTE",
                        ["description"] = "Message sent to next instance"
                    };
                    sent.Add(new JsonObject { ["to"] = to, ["message_id"] = id, ["status"] = status });
                }
            if (sent.Count == 0)
                return Ask.BadRequest("No message with a text and a destination (to) was sent.");
            return Results.Json(new JsonObject { ["bulk_id"] = Guid.NewGuid().ToString("N"), ["messages"] = sent });
        });

        // KingSmsPro (057 KingSmsProVendor): POST {Sms:KingSmsPro:Uri}/api/v1/sms/send, a form (from, to, type, dlr,
        // message) with the profile's Key and Secret in the CLIENTID and APIKEY headers. Answered ACT (accepted).
        app.MapPost("/kingsmspro/api/v1/sms/send", async (HttpRequest request) =>
        {
            if (request.Header("CLIENTID") is "" || request.Header("APIKEY") is "")
                return Ask.Unauthorized("The CLIENTID and APIKEY headers are expected.");
            if (!request.HasFormContentType)
                return Ask.BadRequest("A form is expected.");
            var form = await request.ReadFormAsync();
            var text = form["message"].ToString();
            if (string.IsNullOrWhiteSpace(form["to"]) || text is "")
                return Ask.BadRequest("A recipient (to) and a message are expected.");
            var (number, _) = store.Keep("sms", Sms("kingsmspro", form["from"], form["to"], text));
            return Results.Json(new JsonObject
            {
                ["messageId"] = number, ["from"] = form["from"].ToString(), ["to"] = form["to"].ToString(), ["message"] = text,
                ["route"] = "stand-in", ["type"] = form["type"].ToString(), ["sms_count"] = text.Length <= 160 ? 1 : (text.Length + 152) / 153,
                ["amount"] = 0, ["Currency"] = "XOF", ["status"] = "ACT"
            });
        });

        // MTN (057 MtnSmsVendor), first a token: POST {Sms:Mtn:Aauth2Uri} (here /mtn/oauth2/token), a form with
        // client_id and client_secret, answered an OAuth2 bearer token that the send must carry.
        var mtnTokens = new ConcurrentDictionary<string, string>();
        app.MapPost("/mtn/oauth2/token", async (HttpRequest request) =>
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            string client = form["client_id"], secret = form["client_secret"];
            if (string.IsNullOrWhiteSpace(client) || string.IsNullOrWhiteSpace(secret))
                return Ask.Unauthorized("client_id and client_secret are expected.");
            var token = Guid.NewGuid().ToString("N");
            mtnTokens[token] = client;
            return Results.Json(new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 3600 });
        });
        // then POST {Sms:Mtn:Uri}/messages/sms/outbound with that token and {senderAddress, receiverAddress [..],
        // message, clientCorrelator} (the server's JSON settings write these names in snake_case; both are read). One
        // message kept per receiver; answered 200 with a transaction id.
        app.MapPost("/mtn/messages/sms/outbound", async (HttpRequest request) =>
        {
            if (!mtnTokens.ContainsKey(request.Credential("Bearer")))
                return Ask.Unauthorized("A token from the MTN OAuth2 endpoint is expected.");
            var message = await request.JsonBody();
            var receivers = message.Array("receiver_address").Concat(message.Array("receiverAddress"))
                .Select(e => e?.ToString()).Where(e => !string.IsNullOrWhiteSpace(e)).ToList();
            if (receivers.Count == 0 || string.IsNullOrEmpty(message.Text("message")))
                return Ask.BadRequest("A receiver address and a message are expected.");
            var from = message.Text("sender_address", "senderAddress");
            var ids = receivers.Select(to => store.Keep("sms", Sms("mtn", from, to, message.Text("message"))).Id).ToList();
            return Results.Json(new JsonObject
            {
                ["statusCode"] = 200, ["statusMessage"] = "Created", ["transactionId"] = ids[0],
                ["data"] = new JsonObject { ["requestId"] = ids[0], ["clientCorrelator"] = message.Text("client_correlator", "clientCorrelator") }
            });
        });

        // Twilio (057 TwilioSmsVendor): POST {Sms:Twilio:Uri}/2010-04-01/Accounts/{profile Key}/Messages.json, a form
        // (To, From, Body) with HTTP Basic Key:Secret. Answered 201 with the message sid, which the vendor takes as sent.
        app.MapPost("/twilio/2010-04-01/Accounts/{account}/Messages.json", async (string account, HttpRequest request) =>
        {
            string[] credentials;
            try { credentials = Encoding.ASCII.GetString(Convert.FromBase64String(request.Credential("Basic"))).Split(':', 2); }
            catch (FormatException) { credentials = []; }
            if (credentials is not [var user, { Length: > 0 }] || user != account)
                return Ask.Unauthorized("HTTP Basic credentials of the account are expected.");
            if (!request.HasFormContentType)
                return Ask.BadRequest("A form is expected.");
            var form = await request.ReadFormAsync();
            if (string.IsNullOrWhiteSpace(form["To"]) || string.IsNullOrEmpty(form["Body"]))
                return Ask.BadRequest("To and Body are expected.");
            var (_, id) = store.Keep("sms", Sms("twilio", form["From"], form["To"], form["Body"]));
            return Results.Json(new JsonObject
            {
                ["sid"] = $"SM{id}", ["account_sid"] = account, ["to"] = form["To"].ToString(), ["from"] = form["From"].ToString(),
                ["body"] = form["Body"].ToString()
            }, statusCode: 201);
        });

        // AI chat (014 ChatGptClient through stubs/Standard.AI.OpenAI): POST {ChatGPT:Endpoint}/v1/chat/completions with
        // {model, messages [{role, content}], temperature, max_tokens} and "Authorization: Bearer {Secret}". Answered
        // one plain assistant message.
        app.MapPost("/openai/v1/chat/completions", async (HttpRequest request) =>
        {
            if (request.Credential("Bearer") is "")
                return Ask.Unauthorized("An API key is expected (Authorization: Bearer ...).");
            var completion = await request.JsonBody();
            if (string.IsNullOrWhiteSpace(completion.Text("model")) || completion.Array("messages").Count == 0)
                return Ask.BadRequest("A model and at least one message are expected.");
            var answer = new JsonObject { ["role"] = "assistant", ["content"] = "This is a stand-in answer: no AI server can be reached here." };
            return Results.Json(new JsonObject
            {
                ["model"] = completion.Text("model"),
                ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, ["message"] = answer, ["finish_reason"] = "stop" })
            });
        });
    }

    static JsonObject Email(string gateway, string from, string to, string cc, string subject, string html) =>
        new() { ["gateway"] = gateway, ["from"] = from, ["to"] = to, ["cc"] = string.IsNullOrEmpty(cc) ? null : cc, ["subject"] = subject, ["html"] = html };

    static JsonObject Sms(string gateway, string from, string to, string body) =>
        new() { ["gateway"] = gateway, ["from"] = from, ["to"] = to, ["body"] = body };
}
