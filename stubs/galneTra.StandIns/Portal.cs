// Stand-in for the vendor portal: what 028's clients call on SdkSetting.Uri. The portal stands at the root of that
// address (SdkSetting.NewsLetterUrl drops any path on it); each path is the one 075's HttpRequestContext builds for
// the call, and bodies come in the server's JSON settings (snake_case names).
using System.Net.Mail;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.StandIns;

static class Portal
{
    public static void Map(WebApplication app, Store store)
    {
        // LicenseSdkClient.Pricings: GET api/pricings/{product}, a stream of PricingModel (NDJSON). Nothing is sold
        // here, so the stream is empty and the client falls back on its own seed plans.
        app.MapGet("/api/pricings/{product}", (string product) => Results.Text("", "application/x-ndjson"));

        // LicenseSdkClient.Restore: GET api/server/key/{machineId}?Name=..&Domain=.. answers a signed licence text.
        // The stand-in holds no licence and signs none: every key is refused (403), and the request is kept.
        app.MapGet("/api/server/key/{machineId}", (string machineId, [FromQuery(Name = "Name")] string name, [FromQuery(Name = "Domain")] string domain) =>
        {
            store.Keep("licence_requests", new JsonObject { ["machine_id"] = machineId, ["name"] = name, ["domain"] = domain });
            return Results.Problem(statusCode: 403, title: "No licence", detail: $"The portal holds no licence for machine {machineId}.");
        });

        // OrderSdkClient.Add: POST order with an OrderCreateForm. Kept, and answered as the order unpaid: no payment,
        // nothing activated.
        app.MapPost("/order", async (HttpRequest request) =>
        {
            if (await request.JsonBody() is not { } order)
                return Ask.BadRequest("An order is expected.");
            var (_, id) = store.Keep("orders", new JsonObject { ["body"] = order.DeepClone(), ["paid"] = false });
            order["id"] = id;
            order["payment_id"] = null;
            order["text"] = "Unpaid: no payment has been received for this order.";
            return Results.Created(id, order);
        });

        // BusinessSdkClient.FeedBack: POST business/feed_back with a FeedBackCreateForm; kept.
        app.MapPost("/business/feed_back", async (HttpRequest request) =>
            await request.JsonBody() is { } form
                ? Results.Created(store.Keep("feed_backs", new JsonObject { ["body"] = form }).Id, null)
                : Ask.BadRequest("A feedback form is expected."));

        // NewsletterClient.Subscribe: POST api/newsletter/subscribe with a NewsletterModel (Email, FirstName, LastName,
        // Language); its e-mail address is required. Kept.
        app.MapPost("/api/newsletter/subscribe", async (HttpRequest request) =>
        {
            var model = await request.JsonBody();
            if (!MailAddress.TryCreate(model.Text("Email"), out _))
                return Ask.BadRequest("A valid e-mail address is required.");
            return Results.Created(store.Keep("newsletters", new JsonObject { ["body"] = model }).Id, null);
        });

        // DeliveryBatchClient.Add: POST api/delivery_batch with a DeliveryBatchCreateForm whose items carry the SMS, and
        // the portal account's Bearer token. Kept, and its id answered in Location, where the client reads the Id.
        // Without a token the portal answers 401, which DeliveryBatchController reports as not connected to the SMS
        // gateway. On Linux "/api/" reads as an absolute (file) address, so SdkSetting.Uri.With("/api/") leaves the
        // address bare and the client calls delivery_batch at the root: both paths are served.
        foreach (var path in new[] { "/api/delivery_batch", "/delivery_batch" })
            app.MapPost(path, async (HttpRequest request) =>
            {
                if (request.Credential("Bearer") is "")
                    return Ask.Unauthorized("Connect to the portal first: no account token was sent.");
                if (await request.JsonBody() is not { } batch)
                    return Ask.BadRequest("A delivery batch is expected.");
                return Results.Created(store.Keep("delivery_batches", new JsonObject { ["body"] = batch }).Id, null);
            });

        // DeliveryBatchClient.Report: GET api/inventory/report/sms (the same two paths), the SMS balance as a stream of
        // InventoryBalance. Nothing is bought here (orders stay unpaid), so the balance is 0; Delivered counts the kept
        // messages that have a phone number, DeliveryFailed those without.
        foreach (var path in new[] { "/api/inventory/report/sms", "/inventory/report/sms" })
            app.MapGet(path, (HttpRequest request) =>
            {
                if (request.Credential("Bearer") is "")
                    return Ask.Unauthorized("Connect to the portal first: no account token was sent.");
                var items = store.All("delivery_batches").SelectMany(e => e["body"].Array("items")).ToList();
                var delivered = items.Count(e => !string.IsNullOrWhiteSpace(e?["sms_details"].Text("phone_number")));
                var balance = new JsonObject { ["number"] = "sms", ["balance"] = 0, ["delivered"] = delivered, ["delivery_failed"] = items.Count - delivered };
                return Results.Text(balance.ToJsonString() + "\n", "application/x-ndjson");
            });
    }
}
