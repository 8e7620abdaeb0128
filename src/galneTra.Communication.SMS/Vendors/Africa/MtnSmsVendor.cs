/*
 * Sends one SMS through MTN's API in two HTTP calls. It first gets an OAuth2 client-credentials
 * token using the key and secret of a configured SMS profile, then posts the message as JSON with
 * that token as a bearer. The result is an ActionDelivery record that starts as Delivering and is
 * copied into Delivered or Failed. Exceptions from either call are logged and returned as a Failed
 * delivery instead of being thrown.
 */
using System.Net;
using System.Text.Json.Serialization;
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Security.Shared;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;

namespace galneTra.Communication.SMS.Vendors.Africa;

public class MtnSmsVendor(ISetting<BusinessSetting> businessSetting, ISetting<SmsSetting> smsSetting, ResilientHttpClient httpClient, Factory factory) : BaseAPI<MtnSmsVendor>(factory), ISmsVendor
{

  public SmsProvider Vendor => SmsProvider.Mtn;

  public async Task<ActionDelivery> Send(string number, string? from, string body, CancellationToken cancellation)
  {
    // SentOn is stamped before any network call, so it marks when the attempt started; every
    // return path is a `with` copy of this instance.
    var dispatchDelivery = new ActionDelivery
    {
      State = ActionState.Delivering,
      Action = EntityAction.Send
      , SentOn = DateTimeOffset.UtcNow
    };
    try
    {
      // Only the first profile is taken, with no country matching. An empty profile list makes
      // First throw, and the catch below turns that into a Failed result.
      var smsMtnSetting = smsSetting.Value.Profiles.First();
      var token = await httpClient.To(smsSetting.Value.Mtn.Aauth2Uri).With("grant_type", "client_credentials").With("SEND-SMS", "scope").WithFormFields(
        ("client_id", smsMtnSetting.Key),
        ("client_secret", smsMtnSetting.Secret),
        ("scope", "SEND-SMS")
      ).With(cancellation).PostAsync<Oauth2Token>(string.Empty);

      // The recipient number is also sent as clientCorrelator, and receiverAddress is a
      // one-element array; a null from is serialized as given.
      var response = await httpClient.To(smsSetting.Value.Mtn.Uri, "/messages/sms/outbound").WithBearerToken(token.AccessToken).WithBody(System.Text.Json.JsonSerializer.SerializeToNode(new
      {
        senderAddress = from,
        receiverAddress = new[] { number },
        message = body,
        clientCorrelator = number
      })).With(cancellation).PostAsync<MtnSmsResult>(string.Empty);

      // Success is judged from the statusCode field in the response body, which deserializes into
      // HttpStatusCode.
      if (response.StatusCode.IsOk())
      {
        dispatchDelivery.Reference = response.TransactionId;
        // Reference is set on the original before the copy, so both instances carry it; the copy
        // adds the Delivered state and the delivery time.
        return dispatchDelivery with
        {
          State = ActionState.Delivered,
          DeliveredOn = DateTimeOffset.UtcNow
        };
      }

      // The failure copy carries the vendor's statusMessage as Title and its statusCode as Status,
      // so callers see MTN's own reason.
      return dispatchDelivery with { State = ActionState.Failed, Error = new Error { Title = response.StatusMessage, Detail = string.Format(Lang.MtnSmsVendor_Send_Failed_to_send_SMS_to__0__from__1__with_body__2__3_, number, from, Environment.NewLine, body), Status = response.StatusCode } };
    }
    catch (Exception ex)
    {
      _logger.Error(ex);
      // Unlike the vendor-failure path, no Status is set here; the exception itself is passed to
      // Error.
      return dispatchDelivery with { State = ActionState.Failed, Error = new Error(ex) { Detail = string.Format(Lang.Failed_to_send_SMS_to__0__from__1__with_body__2__3__and_error__4_, number, from, Environment.NewLine, body, Environment.NewLine, ex.Message) } };
    }
  }

  /// <summary>
  /// Maps MTN's send response by JSON name; only StatusCode, StatusMessage and TransactionId are
  /// read in Send.
  /// </summary>
  private record MtnSmsResult
  {
    [JsonPropertyName("statusCode")]
    public HttpStatusCode StatusCode { get; set; }
    [JsonPropertyName("statusMessage")]
    public string? StatusMessage { get; set; }
    [JsonPropertyName("transactionId")]
    public string? TransactionId { get; set; }
    public MtnSmsResultData? Data { get; set; }
    internal record MtnSmsResultData
    {
      [JsonPropertyName("requestId")]
      public string? RequestId { get; set; }
      [JsonPropertyName("clientCorrelator")]
      public string? ClientCorrelator { get; set; }
    }
  }

  private readonly ISetting<BusinessSetting> _businessSetting = businessSetting;

}
