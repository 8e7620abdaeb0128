/*
 * Sends one SMS through the KingSmsPro HTTP API and turns the reply into an ActionDelivery. Send
 * parses the number into a country with the lazily created SmsService and picks the first profile
 * that lists that country. It posts form fields with that profile's credentials to the configured
 * base address, then maps the reply's status onto a Delivered or Failed state. The reply is read
 * into the private KingSmsProResult record, whose status uses the KingSmsProStatus enum. Any
 * exception on the way is logged and returned as a Failed delivery rather than thrown.
 */
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace galneTra.Communication.SMS.Vendors.Africa;

public class KingSmsProVendor : BaseAPI<KingSmsProVendor>, ISmsVendor
{
    /// <summary>
    /// Status codes the vendor returns. Each member's attributes hold the code text as it appears
    /// in the reply, plus a readable description that Send uses as the failure title.
    /// </summary>
    public enum KingSmsProStatus
    {
        /// <summary>
        /// ABS is pinned to 0, so it is also the value a reply status takes when nothing sets it.
        /// </summary>
        [JsonPropertyName("ABS")] [Display(Name = "ABS", Description = "Absent Subscriber")] ABS = 0,
        [JsonPropertyName("ACT")] [Display(Name = "ACT", Description = "Message accepted")] ACT,
        [JsonPropertyName("BLO")] [Display(Name = "BLO", Description = "Destination mobile number blocked by Telecom")] BLO,
        [JsonPropertyName("BUF")] [Display(Name = "BUF", Description = "Message has been queued")] BUF,
        [JsonPropertyName("DLA")] [Display(Name = "DLA", Description = "Delivered by Alert App")] DLA,
        [JsonPropertyName("DLG")] [Display(Name = "DLG", Description = "Message received by gateway")] DLG,
        [JsonPropertyName("DLV")] [Display(Name = "DLV", Description = "Confirmation of receipt on the handset of the recipient")] DLV,
        [JsonPropertyName("DUP")] [Display(Name = "DUP", Description = "Duplicate Message received from client")] DUP,
        [JsonPropertyName("ERD")] [Display(Name = "ERD", Description = "An error occurred delivering the message to the handset")] ERD,
        [JsonPropertyName("EXP")] [Display(Name = "EXP", Description = "Message has expired, could not be delivered")] EXP,
        [JsonPropertyName("INF")] [Display(Name = "INF", Description = "Affiliate is not configured in the client's profile")] INF,
        [JsonPropertyName("INV")] [Display(Name = "INV", Description = "Network is unknown or can not be reached")] INV,
        [JsonPropertyName("IPR")] [Display(Name = "IPR", Description = "In process")] IPR,
        [JsonPropertyName("IPV")] [Display(Name = "IPV", Description = "Remote IP is not registered")] IPV,
        [JsonPropertyName("ITM")] [Display(Name = "ITM", Description = "Intermediate")] ITM,
        [JsonPropertyName("LEN")] [Display(Name = "LEN", Description = "Message too long")] LEN,
        [JsonPropertyName("MAP")] [Display(Name = "MAP", Description = "Daily maximum reached at Provider")] MAP,
        [JsonPropertyName("MAX")] [Display(Name = "MAX", Description = "Daily maximum reached")] MAX,
        [JsonPropertyName("NCR")] [Display(Name = "NCR", Description = "The client did not subscribe to this network")] NCR,
        [JsonPropertyName("NPZ")] [Display(Name = "NPZ", Description = "Network Price not configured")] NPZ,
        [JsonPropertyName("NRC")] [Display(Name = "NRC", Description = "No Receipt Confirmation from Telecom")] NRC,
        [JsonPropertyName("NSF")] [Display(Name = "NSF", Description = "The message cannot be delivered due to a lack of funds in your account. Please re-purchase credits")] NSF,
        [JsonPropertyName("PACT")] [Display(Name = "PACT", Description = "Notification Accepted into the system")] PACT,
        [JsonPropertyName("PAPP")] [Display(Name = "PAPP", Description = "Delivered to mobile notification system")] PAPP,
        [JsonPropertyName("PDLV")] [Display(Name = "PDLV", Description = "Delivered to mobile notification system")] PDLV,
        [JsonPropertyName("PQUD")] [Display(Name = "PQUD", Description = "Queued for delivery")] PQUD,
        [JsonPropertyName("PRED")] [Display(Name = "PRED", Description = "Delivered to mobile notification system")] PRED,
        [JsonPropertyName("REJ")] [Display(Name = "REJ", Description = "Rejected by the gateway")] REJ,
        [JsonPropertyName("USB")] [Display(Name = "USB", Description = "Unknown Subscriber")] USB,
    }

    private readonly ISetting<SmsSetting> _smsSetting;
    private readonly ResilientHttpClient _httpClient;
    /// <summary>
    /// The SmsService is built through the factory on the first Value read inside Send, not in the
    /// constructor.
    /// </summary>
    private readonly Lazy<SmsService> _smsService;

    public KingSmsProVendor(
        ISetting<SmsSetting> smSetting,
        ResilientHttpClient httpClient,
        Factory factory) : base(factory)
    {
        _smsSetting = smSetting;
        _httpClient = httpClient;
        _smsService = new Lazy<SmsService>(factory.New<SmsService>);
    }

    public SmsProvider Vendor => SmsProvider.KingSmsPro;
    public int Rating => 1;
    /// <summary>
    /// Gathers the countries of every configured profile and removes duplicates with Distinct. It
    /// is recomputed from the current setting value on each read.
    /// </summary>
    public Country[] Countries => _smsSetting.Value.Profiles.SelectMany(e => e.Countries).Distinct().ToArray();

    public async Task<ActionDelivery> Send(string number, string from, string body, CancellationToken cancellation)
    {
        // The starting record holds the send time taken before the request. The later with-copies
        // keep it, along with the Reference, Quantity, Route and Amount set after the reply.
        ActionDelivery delivery = new()
        {
            State = ActionState.Program,
            Action = EntityAction.Send,
            SentOn = DateTimeOffset.UtcNow
        };
        try
        {
            (string NumberE164, Country country) = _smsService.Value.Parse(number);
            // First throws InvalidOperationException when no profile lists the parsed country. The
            // catch below turns that into a Failed delivery, so a country is only sendable once
            // some profile covers it.
            SmsSetting.SmsProfileSetting kingSmsProSetting = _smsSetting.Value.Profiles.First(by => by.Countries.Contains(country));
            // The CLIENTID and APIKEY headers come from the chosen profile, while the base address
            // is the shared KingSmsPro setting. Sender and recipient pass through the same
            // RemovePrefix and RemoveAll chain, and only the sender is lowercased. The type and
            // dlr fields are fixed values.
            KingSmsProResult response = await _httpClient.To(_smsSetting.Value.KingSmsPro.Uri, "/api/v1/sms/send")
                .WithHeader("CLIENTID", kingSmsProSetting.Key)
                .WithHeader("APIKEY", kingSmsProSetting.Secret)
                .WithFormFields
                ([
                    ("from", kingSmsProSetting.From.RemovePrefix("+").RemovePrefix("00").RemoveAll(" ").ToLower()),
                    ("to", number.RemovePrefix("+").RemovePrefix("00").RemoveAll(" ")),
                    ("type", "0"),
                    ("dlr", "1"),
                    ("message", body)
                ])
                .With(cancellation)
                .PostAsync<KingSmsProResult>(string.Empty);

            // The vendor's integer message id is stored as text in Reference, and sms_count
            // becomes the delivery quantity.
            delivery.Reference = response.MessageId.ToString();
            delivery.Quantity = response.SmsCount;
            delivery.Route = response.Route;
            delivery.Amount = new Money
            {
                Value = response.Amount,
                Currency = Currency.XOF,
                Country = Country.UGA
            };
            // Nine codes count as Delivered, including accepted or queued ones such as ACT, PQUD
            // and NRC. Every other code becomes Failed. For example, DLV yields Delivered, while
            // BUF, though described as queued, yields Failed. A Failed result's title is the
            // status description, and its detail joins the number, sender, body, status and vendor
            // message with newlines.
            return response.Status switch
            {
                KingSmsProStatus.ACT or KingSmsProStatus.DLG or KingSmsProStatus.DLV or KingSmsProStatus.NRC or KingSmsProStatus.PACT or KingSmsProStatus.PAPP or KingSmsProStatus.PDLV or KingSmsProStatus.PQUD or KingSmsProStatus.PRED => delivery with { State = ActionState.Delivered },
                _ => delivery with
                {
                    State = ActionState.Failed,
                    Error = new Error
                    {
                        Title = response.Status.Description(),
                        Detail = string.Format(
                            Lang.Failed_to_send_SMS_to__0__from__1__with_body__2___3__status__4___5__and_message__6_,
                            number,
                            kingSmsProSetting.From,
                            Environment.NewLine,
                            body,
                            Environment.NewLine,
                            response.Status,
                            Environment.NewLine,
                            response.Message
                        )
                    }
                }
            };
        }
        catch (Exception ex)
        {
            // Cancellation, HTTP errors, parse errors and a missing profile all arrive here,
            // because every Exception is caught.
            _logger.Error(ex);
            // Builds the Error from the exception itself. The detail format gets an empty sender
            // slot followed by the body and the exception message.
            return delivery with
            {
                State = ActionState.Failed,
                Error = new Error(ex)
                {
                    Detail = string.Format
                    (
                        Lang.Failed_to_send_SMS_to__0__from__1__with_body__2__3__4__and_error__5__6_,
                        number,
                        string.Empty,
                        Environment.NewLine,
                        body,
                        Environment.NewLine,
                        ex.Message
                    )
                }
            };
        }
    }

    /// <summary>
    /// Reply body from the send call. The property names map the vendor's JSON keys, where Currency
    /// is the only one starting with a capital letter.
    /// </summary>
    private record KingSmsProResult
    {
        [JsonPropertyName("messageId")] public int MessageId { get; set; }
        [JsonPropertyName("from")] public string From { get; set; }
        [JsonPropertyName("to")] public string To { get; set; }
        [JsonPropertyName("message")] public string Message { get; set; }
        [JsonPropertyName("route")] public string Route { get; set; }
        [JsonPropertyName("type")] public string Type { get; set; }
        [JsonPropertyName("sms_count")] public int SmsCount { get; set; }
        [JsonPropertyName("amount")] public decimal Amount { get; set; }
        [JsonPropertyName("Currency")] public string Currency { get; set; }
        /// <summary>
        /// If the reply has no status, this keeps its default ABS, which Send reports as Failed.
        /// </summary>
        [JsonPropertyName("status")] public KingSmsProStatus Status { get; set; }
    }
}
