/*
 * Sends one SMS through Twilio's Messages endpoint, using the cheapest configured profile that
 * lists the recipient's country. SmsService parses the number to find that country. The chosen
 * profile's key is both the account segment of the URL and, with its secret, the Basic
 * credentials. The message is posted as form fields, and the outcome comes back as an
 * ActionDelivery copy; errors are logged and reported as Failed.
 */
using System.Net;
using System.Text;
using System.Text.Json.Serialization;
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.API;
using galneTra.Platform.Models;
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

//https://www.twilio.com/docs/sms/quickstart
//https://www.twilio.com/docs/sms/api/message-resource

public class TwilioSmsVendor(ResilientHttpClient httpClient, Factory factory) : BaseAPI<TwilioSmsVendor>(factory), ISmsVendor
{

  /// <summary>
  /// Vendor key used to pick this sender.
  /// </summary>
  public SmsProvider Vendor => SmsProvider.Twilio;

  public async Task<ActionDelivery> Send(string number, string? from, string body, CancellationToken cancellation)
  {
    var dispatchDelivery = new ActionDelivery
    {
      State = ActionState.Delivering,
      Action = EntityAction.Send
      , SentOn = DateTimeOffset.UtcNow
    };
    try
    {
      // Only the country from the parsed tuple is used.
      var (_, Country) = _sms.Value.Parse(number);
      // Example: profile A costs 0.05 for NG and GH, profile B costs 0.03 for NG only. A Nigerian
      // number picks B, a Ghanaian number picks A, and a country in no list gives null.
      var smsProfileSetting = _smsSetting.Value.Profiles.Where(e => e.Countries.Contains(Country)).OrderBy(e => e.UnitCost).FirstOrDefault();
      if (smsProfileSetting is null)
      {
        // Returned before any HTTP call, with BadRequest as Status; Detail quotes the first three
        // characters of the number.
        return dispatchDelivery with { State = ActionState.Failed, Error = new Error { Title = "Unsupported Country", Detail = $"The country {Country} with code {number[..3]} is not supported.", Status = HttpStatusCode.BadRequest } };
      }
      var url = $"{_smsSetting.Value.Twilio.Uri}/2010-04-01/Accounts/{smsProfileSetting.Key}/Messages.json";
      // The header value is "Key:Secret" encoded as ASCII and then Base64. A null from falls back
      // to the profile's own From number.
      var response = await httpClient.To(url)
      .WithHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(smsProfileSetting.Key + ":" + smsProfileSetting.Secret)))
      .WithFormFields(("To", number), ("From", from ?? smsProfileSetting.From), ("Body", body)).With(cancellation).PostAsync<TwilioSmsResult>(string.Empty);

      // Any returned sid counts as acceptance; the copy adds DeliveredOn but leaves State at
      // Delivering.
      if (response.Sid is not null)
      {
        dispatchDelivery.Reference = response.Sid;
        return dispatchDelivery with
        {
          DeliveredOn = DateTimeOffset.UtcNow
        };
      }
      else
      {
        // Title and Status come from Twilio's message and status fields.
        return dispatchDelivery with { State = ActionState.Failed, Error = new Error { Title = response.Message, Detail = $"Failed to send SMS to {number} from {from} with body: {body}", Status = response.Status } };
      }
    }
    catch (Exception ex)
    {
      _logger.Error(ex);
      return dispatchDelivery with { State = ActionState.Failed, Error = new Error(ex) { Detail = $"Failed to send SMS to {number} from {from} with body: {body} and error: {ex.Message}" } };
    }
  }

  private record TwilioSmsResult
  {
    [JsonPropertyName("sid")]
    public string? Sid { get; set; }
    [JsonPropertyName("status")]
    public HttpStatusCode Status { get; set; }
    [JsonPropertyName("message")]
    public string? Message { get; set; }
  }

  /// <summary>
  /// Both values are built through the factory on first use inside Send, not when the vendor is
  /// constructed.
  /// </summary>
  private readonly Lazy<SmsService> _sms = new(factory.New<SmsService>);
  private readonly Lazy<SmsSetting> _smsSetting = new(factory.New<SmsSetting>);

}
