// Stand-in for the outside servers that can't be had here (no run or test reaches the internet), as one small server:
//  - the vendor portal, at the root of the address SdkSetting.Uri gives (028's LicenseSdkClient, OrderSdkClient,
//    BusinessSdkClient, NewsletterClient and DeliveryBatchClient): licence keys always refused, orders always
//    answered unpaid, feedback, newsletter subscriptions and SMS delivery batches accepted and kept (Portal.cs);
//  - the e-mail gateways 056 sends through (SendGrid under /sendgrid, Infobip under /infobip, Azure Communication
//    under /azure) and the SMS gateways of 057 (Infobip under /infobip, KingSmsPro under /kingsmspro, MTN under /mtn,
//    Twilio under /twilio): messages accepted and kept (Gateways.cs);
//  - the AI chat server 014 asks, under /openai: a plain stand-in answer (Gateways.cs);
//  - Google sign-in, under /google: ID tokens signed for the e-mail asked and the key they verify with (Google.cs).
// What it is sent is kept in memory for the life of the process and read back with GET /stand-in/{kind}, kind one of
// licence_requests, orders, feed_backs, newsletters, delivery_batches, emails, sms.
// Start: dotnet run --project stubs/galneTra.StandIns -- --urls http://127.0.0.1:5000
using galneTra.StandIns;

var app = WebApplication.CreateBuilder(args).Build();
var store = new Store();

Portal.Map(app, store);
Gateways.Map(app, store);
Google.Map(app);
app.MapGet("/stand-in/{kind}", (string kind) => Results.Json(store.Read(kind)));

app.Run();
