/*
 * Sends one SMS through Infobip's HTTP API and reports the outcome as an ActionDelivery. Send
 * builds a JSON request from the first configured SMS profile, posts it with ResilientHttpClient
 * and reads the reply into the nested records at the bottom. The reply's first message supplies
 * the reference and, through its status group, the final state. Any exception is logged and turned
 * into a failed delivery rather than rethrown.
 */
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Communication.SMS.Vendors.Africa;

public class InfobipSmsVendor : BaseAPI<InfobipSmsVendor>, ISmsVendor
{
    /// <summary>
    /// Supplies the Infobip base Uri and the profiles whose Secret and From are used for every
    /// send.
    /// </summary>
    private readonly ISetting<SmsSetting> _smsSetting;
    private readonly ResilientHttpClient _httpClient;
    public InfobipSmsVendor(ISetting<SmsSetting> smSetting, ResilientHttpClient httpClient, Factory factory) : base(factory)
    {
        _smsSetting = smSetting;
        _httpClient = httpClient;
    }

    public SmsProvider Vendor => SmsProvider.InfoBip;

    public async Task<ActionDelivery> Send(string number, string from, string body, CancellationToken cancellation)
    {
        // SentOn is set before the request, so failed deliveries still carry the attempt time.
        var delivery = new ActionDelivery { State = ActionState.Pending, Action = EntityAction.Send, SentOn = DateTimeOffset.UtcNow };
        try
        {
            // Only the first profile is used; an empty Profiles list throws here and ends in the
            // catch as Failed.
            var profile = _smsSetting.Value.Profiles.First();
            var message = await _httpClient.To(_smsSetting.Value.InfoBip.Uri, "/sms/2/text/advanced").WithHeader("Authorization", $"App {profile.Secret}")
                                  .WithBody(System.Text.Json.JsonSerializer.SerializeToNode(new { messages = new[] { new { sender = profile.From, destinations = new[] { new { to = number } }, content = body } } }))
                                  .With(cancellation)
                                  .PostAsync<InfobipSmsResult>(string.Empty);
            // An empty Messages array throws here and is reported as Failed by the catch.
            var result = message.Messages.First();
            delivery.Reference = result.MessageId;
            // Quantity counts the message entries in the reply, not the destinations in the
            // request.
            delivery.Quantity = message.Messages.Length;

            // For example, a GroupName of "PENDING" gives Succeeded, while "REJECTED" or null
            // gives Failed.
            delivery.State = result.Status.GroupName switch
            {
                "DELIVERED" or "PENDING" => ActionState.Succeeded,
                _ => ActionState.Failed
            };
            return delivery;
        }
        catch (Exception e) { _logger.Error(e); return delivery with { State = ActionState.Failed, Error = new Platform.Standard.Models.Error(e) { Detail = $"Failed to send SMS to {number} from {from} with body {body} and error {e.Message}" } }; }
    }
    /// <summary>
    /// These records match the reply JSON, and Send reads only MessageId and Status.GroupName from
    /// them.
    /// </summary>
    record InfobipSmsResult
    {
        public string? BulkId { get; set; }
        public InfobipMessage[] Messages { get; set; }
    }
    record InfobipMessage
    {
        public string? MessageId { get; set; }
        public InfobipStatus Status { get; set; }
    }
    record InfobipStatus
    {
        public int GroupId { get; set; }
        public string? GroupName { get; set; }
        public int Id { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
    }
}
