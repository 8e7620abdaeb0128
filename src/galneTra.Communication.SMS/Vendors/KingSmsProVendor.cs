/*
 * Sends one SMS through the KingSmsPro gateway and turns the gateway's answer into an
 * ActionDelivery. Send parses the recipient number to find its country and takes the first
 * configured profile covering that country. It posts the form with that profile's credentials and
 * copies the reference, count, route and amount from the JSON reply. The reply's status then
 * decides between Delivered and Failed. Any exception along the way, including the absence of a
 * matching profile, is logged and returned as a Failed delivery rather than thrown.
 */
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Geo.Standard.Lang;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Text.Json;
using galneTra.Platform.Telemetry;

namespace galneTra.Communication.SMS.Vendors;

/// <summary>
/// Gateway adapter exposed through ISmsVendor; the settings, HTTP client and factory come in
/// through the constructor.
/// </summary>
public class KingSmsProVendor : BaseAPI<KingSmsProVendor>, ISmsVendor
{
    private readonly ResilientHttpClient _httpClient;
    /// <summary>
    /// Read on every call to Countries and Send, so profile changes in the setting are seen by the
    /// next send.
    /// </summary>
    private readonly ISetting<SmsSetting> _smsSetting;
    /// <summary>
    /// Lazy, so the SmsService is only created by the factory on the first Send, not when the
    /// vendor is constructed.
    /// </summary>
    private readonly Lazy<SmsService> _smsService;

    public SmsProvider Provider { get; } = SmsProvider.KingSmsPro;

    /// <summary>
    /// Fixed rating reported to callers of ISmsVendor.
    /// </summary>
    public int Rating { get; } = 1;

    public KingSmsProVendor(ISetting<SmsSetting> smsSetting, ResilientHttpClient httpClient, Factory factory) : base(factory)
    {
        _smsSetting = smsSetting;
        _httpClient = httpClient;
        _smsService = new Lazy<SmsService>(() => factory.New<SmsService>());
    }

    /// <summary>
    /// Union of the countries of all profiles. Distinct removes a country listed by two profiles,
    /// so it appears once here even though Send will only ever use the first of those profiles.
    /// </summary>
    public Country[] Countries
    {
        get
        {
            return _smsSetting.Value.KingSmsPro.Profiles.SelectMany(e => e.Countries)
                .Distinct()
                .ToArray();
        }
    }

    /// <summary>
    /// Never throws for a send failure; the outcome is carried in the returned delivery's State and
    /// Error.
    /// </summary>
    public async Task<ActionDelivery> Send(string number, string e, string body,
        CancellationToken cancellation)
    {
        // Base record for every outcome; SentOn is stamped before the network call, so it marks
        // when the attempt started.
        var delivery = new ActionDelivery()
        {
            State = ActionState.Delivering,
            Action = EntityAction.Create,
            SentOn = DateTimeOffset.UtcNow
        };

        try
        {
            // Retrieve country code from phone number
            var (_, country) = _smsService.Value.Parse(number);

            // First throws when no profile lists the country; the catch below turns that into a
            // Failed delivery. When several profiles list the same country, the earliest one in
            // configuration order wins.
            var setting = _smsSetting.Value.KingSmsPro.Profiles.First(e => e.Countries.Contains(country));

            // Credentials travel as headers, and the message as form fields. The sender and
            // recipient are passed through the same chain, which strips a leading "+", then a
            // leading "00", then all spaces. The sender is also lower-cased, but the recipient is
            // not. The type and dlr fields are sent as the fixed values "0" and "1".
            var response = await _httpClient.To(_smsSetting.Value.KingSmsPro.Uri, "/api/v1/sms/send")
                .WithHeader("CLIENTID", setting.Key)
                .WithHeader("APIKEY", setting.Secret)
                    .WithFormFields(
                        ("from", setting.From.RemovePrefix("+").RemovePrefix("00").RemoveAll(" ").ToLower()),
                        ("to", number.RemovePrefix("+").RemovePrefix("00").RemoveAll(" ")),
                        ("type", "0"),
                        ("dlr", "1"),
                        ("message", body))
                    .With(cancellation)
                    .PostAsync<KingSmsProResult>(string.Empty);

            // MessageId is an int in the reply and is stored as text in Reference.
            delivery.Reference = response.MessageId.ToString();
            delivery.Quantity = response.SmsCount;
            delivery.Route = response.Route;
            // The amount from the reply is recorded with a fixed currency and country. The reply's
            // own Currency field is not consulted.
            delivery.Amount = new Money()
            {
                Value = response.Amount,
                Currency = Currency.XOF,
                Country = Country.USA
            };

            // Only the nine statuses named here give Delivered. Every other status, including
            // any the enum gains later, falls through to the Failed branch.
            if (response.Status is KingSmsProStatus.ACT or KingSmsProStatus.DLG or KingSmsProStatus.DLV or KingSmsProStatus.NRC or KingSmsProStatus.PACT or KingSmsProStatus.PAPP or KingSmsProStatus.PDLV or KingSmsProStatus.PQUD or KingSmsProStatus.PRED)
            {
                return delivery with
                {
                    State = ActionState.Delivered
                };
            }

            // The error title is the status description. The detail places the number, the
            // profile's sender, the body, the status and the gateway's message on separate lines.
            return delivery with
            {
                State = ActionState.Failed,
                Error = new Error()
                {
                    Title = response.Status.Description(),
                    Detail = string.Format(Lang.KingSmsProVendor_Send_Failed_to_send_SMS_to__0__from__1__with_body__2__3___status__4__5__and_message__6__7_, number, setting.From, Environment.NewLine, body, Environment.NewLine, response.Status, Environment.NewLine, response.Message)
                }
            };
        }
        catch (Exception exception)
        {
            // Exceptions from parsing, profile lookup, the HTTP call or deserialization all land
            // here.
            _logger.Error(exception);

            // Uses the same delivery base, so SentOn still reflects the attempt. Reference,
            // Quantity and Amount keep whatever was set before the exception.
            return delivery with
            {
                State = ActionState.Failed,
                Error = new Error(exception)
                {
                    Detail = string.Format(Lang.KingSmsProVendor_Send_Failed_to_send_SMS_to__0__from__1__with_body__2__3__and_error__4__5_, number, string.Empty, Environment.NewLine, body, Environment.NewLine, exception.Message)
                }
            };
        }
    }

    /// <summary>
    /// JSON shape of the gateway reply. Send reads MessageId, SmsCount, Route, Amount, Status and
    /// Message from it.
    /// </summary>
    private record KingSmsProResult
    {
        [JsonPropertyName("messageId")]
        public int MessageId { get; set; }

        [JsonPropertyName("from")]
        public string? From { get; set; }

        [JsonPropertyName("to")]
        public string? To { get; set; }

        [JsonPropertyName("message")]
        public string? Message { get; set; }

        [JsonPropertyName("route")]
        public string? Route { get; set; }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonPropertyName("sms_count")]
        public int SmsCount { get; set; }

        [JsonPropertyName("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// The JSON key is capitalized "Currency", unlike the lower-case keys around it.
        /// </summary>
        [JsonPropertyName("Currency")]
        public string? Currency { get; set; }

        /// <summary>
        /// Deserialized as KingSmsProStatus. Send branches on this value and uses its Description()
        /// text as the error title.
        /// </summary>
        [JsonPropertyName("status")]
        public KingSmsProStatus Status { get; set; }
    }

    /*
    Status	    Message
    ABS	        Absent Subscriber
    ACT	        Message accepted
    BLO	        Destination mobile number blocked by Telecom
    BUF	        Message has been queued
    DLA	        Delivered by Alert App
    DLG	        Message received by gateway
    DLV	        Confirmation of receipt on the handset of the recipient
    DUP	        Duplicate Message received from client
    ERD	        An error occurred delivering the message to the handset
    EXP	        Message has expired, could not be delivered
    INF	        Affiliate is not configured in the client's profile
    INV	        Network is unknown or can not be reached
    IPR	        In process
    IPV	        Remote IP is not registered
    ITM	        Intermediate
    LEN	        Message too long
    MAP	        Daily maximum reached at Provider
    MAX	        Daily maximum reached
    NCR	        The client did not subscribe to this network
    NPZ	        Network Price not configured
    NRC	        No Receipt Confirmation from Telecom
    NSF	        The message cannot be delivered due to a lack of funds in your account. Please re-purchase credits
    PACT	    Notification Accepted into the system
    PAPP	    Delivered to mobile notification system
    PDLV	    Delivered to mobile notification system
    PQUD	    Queued for delivery
    PRED	    Delivered to mobile notification system
    REJ	        Rejected by the gateway
    USB	        Unknown Subscriber
    */
    public enum KingSmsProStatus
    {
        /// <summary>
        /// Each member carries the gateway's code as both its JSON name and its Display name, with
        /// the Display description giving the readable text.
        /// </summary>
        [JsonPropertyName("ABS")]
        [Display(Name = "ABS", Description = "Absent Subscriber")] ABS,

        [JsonPropertyName("ACT")]
        [Display(Name = "ACT", Description = "Message accepted")] ACT,

        [JsonPropertyName("BLO")]
        [Display(Name = "BLO", Description = "Destination mobile number blocked by Telecom")] BLO,

        [JsonPropertyName("BUF")]
        [Display(Name = "BUF", Description = "Message has been queued")] BUF,

        [JsonPropertyName("DLA")]
        [Display(Name = "DLA", Description = "Delivered by Alert App")] DLA,

        [JsonPropertyName("DLG")]
        [Display(Name = "DLG", Description = "Message received by gateway")] DLG,

        [JsonPropertyName("DLV")]
        [Display(Name = "DLV", Description = "Confirmation of receipt on the handset of the recipient")] DLV,

        [JsonPropertyName("DUP")]
        [Display(Name = "DUP", Description = "Duplicate Message received from client")] DUP,

        [JsonPropertyName("ERD")]
        [Display(Name = "ERD", Description = "An error occurred delivering the message to the handset")] ERD,

        [JsonPropertyName("EXP")]
        [Display(Name = "EXP", Description = "Message has expired, could not be delivered")] EXP,

        [JsonPropertyName("INF")]
        [Display(Name = "INF", Description = "Affiliate is not configured in the client's profile")] INF,

        [JsonPropertyName("INV")]
        [Display(Name = "INV", Description = "Network is unknown or can not be reached")] INV,

        [JsonPropertyName("IPR")]
        [Display(Name = "IPR", Description = "In process")] IPR,

        [JsonPropertyName("IPV")]
        [Display(Name = "IPV", Description = "Remote IP is not registered")] IPV,

        [JsonPropertyName("ITM")]
        [Display(Name = "ITM", Description = "Intermediate")] ITM,

        [JsonPropertyName("LEN")]
        [Display(Name = "LEN", Description = "Message too long")] LEN,

        [JsonPropertyName("MAP")]
        [Display(Name = "MAP", Description = "Daily maximum reached at Provider")] MAP,

        [JsonPropertyName("MAX")]
        [Display(Name = "MAX", Description = "Daily maximum reached")] MAX,

        [JsonPropertyName("NCR")]
        [Display(Name = "NCR", Description = "The client did not subscribe to this network")] NCR,

        [JsonPropertyName("NPZ")]
        [Display(Name = "NPZ", Description = "Network Price not configured")] NPZ,

        [JsonPropertyName("NRC")]
        [Display(Name = "NRC", Description = "No Receipt Confirmation from Telecom")] NRC,

        [JsonPropertyName("NSF")]
        [Display(Name = "NSF", Description = "The message cannot be delivered due to a lack of funds in your account. Please re-purchase credits")] NSF,

        [JsonPropertyName("PACT")]
        [Display(Name = "PACT", Description = "Notification Accepted into the system")] PACT,

        [JsonPropertyName("PAPP")]
        [Display(Name = "PAPP", Description = "Delivered to mobile notification system")] PAPP,

        [JsonPropertyName("PDLV")]
        [Display(Name = "PDLV", Description = "Delivered to mobile notification system")] PDLV,

        [JsonPropertyName("PQUD")]
        [Display(Name = "PQUD", Description = "Queued for delivery")] PQUD,

        [JsonPropertyName("PRED")]
        [Display(Name = "PRED", Description = "Delivered to mobile notification system")] PRED,

        [JsonPropertyName("REJ")]
        [Display(Name = "REJ", Description = "Rejected by the gateway")] REJ,

        [JsonPropertyName("USB")]
        [Display(Name = "USB", Description = "Unknown Subscriber")] USB
    }
}
