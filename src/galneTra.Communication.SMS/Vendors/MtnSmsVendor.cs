/*
 * Sends one SMS through an operator gateway in two HTTP calls: a client-credentials token request
 * built from the first configured profile, then a bearer-authenticated post to the outbound
 * message endpoint. Settings are read from the injected SMS setting on every call, so edits to
 * profiles or endpoints take effect on the next send. The gateway reply is read into a nested
 * result record and turned into an ActionDelivery. Every exception is logged and folded into that
 * delivery, so callers get a result rather than an exception.
 */
using Microsoft.Extensions.Logging;
using System.Net;
using System.Text.Json.Serialization;
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Security.Shared;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Telemetry;

namespace galneTra.Communication.SMS.Vendors;

public class MtnSmsVendor(ISetting<BusinessSetting> businessSetting,
                          ISetting<SmsSetting> smsSetting,
                          ResilientHttpClient httpClient,
                          Factory factory) : BaseAPI<MtnSmsVendor>(factory), ISmsVendor
{
    private readonly ISetting<BusinessSetting> _businessSetting = businessSetting;
    private readonly ResilientHttpClient _httpClient = httpClient;
    private readonly ISetting<SmsSetting> _smsSetting = smsSetting;

    public SmsProvider Provider { get; } = SmsProvider.Mtn;

    public int Rating { get; } = -1;

    /// <summary>
    /// Rwanda is the only country listed for this vendor.
    /// </summary>
    public Country[] Countries { get; } = [Country.Rwanda];

    public async Task<ActionDelivery> Send(string number, string from, string body, CancellationToken cancellation)
    {
        // The delivery starts as Undefined, with SentOn stamped before any network call. Every
        // return below is a copy made with `with`, so all outcomes share this SentOn.
        var result = new ActionDelivery
                     {
                         State = ActionState.Undefined,
                         Action = EntityAction.Backup,
                         SentOn = DateTimeOffset.UtcNow
                     };

        try
        {
            // First throws when no profile is configured. That exception lands in the catch below
            // and becomes a Problem delivery.
            var profile = _smsSetting.Value
                                     .Mtn
                                     .Profiles
                                     .First();
            // The profile key and secret go out as form fields. A new token is requested on every
            // send; nothing in this class caches it.
            var token = await _httpClient.To(_smsSetting.Value.Mtn.Aauth2Uri)
                                         .With("grant_type", "client_credentials")
                                         .With("SEND-SMS", "scope")
                                         .WithFormFields([("client_id", profile.Key),
                                                          ("client_secret", profile.Secret),
                                                          ("scope", "SEND-SMS")])
                                         .With(cancellation)
                                         .PostAsync<Oauth2Token>(string.Empty);

            // The recipient number is sent both as the single address and as the clientCorrelator,
            // so two sends to the same number carry the same correlator.
            var vendorResult = await _httpClient.To(_smsSetting.Value.Mtn.Uri,
                                                    "/messages/sms/outbound")
                                                .WithBearerToken(token.AccessToken)
                                                .WithBody(new
                                                          {
                                                              senderAddress = from,
                                                              address = new[]
                                                                        {
                                                                            number
                                                                        },
                                                              message = body,
                                                              clientCorrelator = number
                                                          })
                                                .With(cancellation)
                                                .PostAsync<MtnSmsResult>(string.Empty);

            // Success is judged by the statusCode field parsed from the reply body.
            if (vendorResult.StatusCode.IsOk())
            {
                // Reference is set on the original before the copy is made, so the copy keeps it.
                // The copy marks the success with the Delivered state and DeliveredOn.
                result.Reference = vendorResult.TransactionId;

                return result with
                       {
                           State = ActionState.Delivered,
                           DeliveredOn = DateTimeOffset.UtcNow
                       };
            }
            else
            {
                // A non-OK reply yields a Problem. Its title is the gateway's own status message,
                // and its detail fills the localized template with the number, the sender, a line
                // break and then the body.
                return result with
                       {
                           State = ActionState.Problem,
                           Error = new Error
                                   {
                                       Title = vendorResult.StatusMessage,
                                       Detail = string.Format(Lang.MtnSmsVendor_Send_Failed_to_send_SMS_to__0__from__1__with_body__2__3_,
                                                              number,
                                                              from,
                                                              Environment.NewLine,
                                                              body),
                                       Status = vendorResult.StatusCode
                                   }
                       };
            }
        }
        catch (Exception error)
        {
            // This catches failures from the profile lookup, either request, or cancellation
            // alike. The error is logged through the base class logger before it is returned.
            _logger.Error(error);

            // Error(error) builds from the exception. The object initializer runs after the
            // constructor, so Detail overwrites whatever the constructor set, adding the exception
            // message after a second line break.
            return result with
                   {
                       State = ActionState.Problem,
                       Error = new Error(error)
                               {
                                   Detail = string.Format(Lang.MtnSmsVendor_Send_Failed_to_send_SMS_to__0__from__1__with_body__2__3__and_error__4__5_,
                                                          number,
                                                          from,
                                                          Environment.NewLine,
                                                          body,
                                                          Environment.NewLine,
                                                          error.Message)
                               }
                   };
        }
    }

    /// <summary>
    /// Holds the gateway's send reply. Send reads only StatusCode, StatusMessage and TransactionId.
    /// </summary>
    private record MtnSmsResult
    {
        [JsonPropertyName("statusCode")] public HttpStatusCode StatusCode { get; set; }

        [JsonPropertyName("statusMessage")] public string? StatusMessage { get; set; }

        [JsonPropertyName("transactionId")] public string? TransactionId { get; set; }

        public MtnSmsResultData? Data { get; set; }

        /// <summary>
        /// Holds the request identifiers the gateway returns under Data. Send does not read them.
        /// </summary>
        internal record MtnSmsResultData
        {
            [JsonPropertyName("requestId")] public string? RequestId { get; set; }

            [JsonPropertyName("clientCorrelator")] public string? ClientCorrelator { get; set; }
        }
    }
}
