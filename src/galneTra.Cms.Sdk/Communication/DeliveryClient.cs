/*
 * Sends delivery orders to the marketplace service and reads inventory balance reports through the
 * resilient HTTP base client. Each call builds its request from the static CmsSdkSetting.Uri plus
 * "/api/" and a bearer token from the injected setting. It throws ArgumentNullException as soon as
 * it is called if either value is missing, before anything is sent.
 */
using System.Text.Json;
using galneTra.Cms.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;

namespace galneTra.Cms.Sdk.Communication;

public class DeliveryClient : ResilientHttpClient<DeliveryClient>
{
    private readonly galneTra.Platform.Standard.Models.Definition.Entities.ISetting<CmsSdkSetting> _cmsSetting;

    public DeliveryClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions, galneTra.Platform.Standard.Models.Definition.Entities.ISetting<CmsSdkSetting> cmsSetting) : base(httpClient, jsonSerializerOptions)
    {
        _cmsSetting = cmsSetting;
    }

    /// <summary>
    /// Posts the form to the "Add" action and returns the response deserialized as an Id.
    /// </summary>
    public Task<Id> Add(CreateDeliveryForm entity, CancellationToken cancellation = default)
        => Http.To(CmsSdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException(nameof(CmsSdkSetting.Uri)))
               .WithBearerToken(_cmsSetting?.Value?.Token ?? throw new ArgumentNullException(nameof(_cmsSetting.Value.Token)))
               .With(cancellation)
               .PostAsync<Id>(entity, "Add");

    /// <summary>
    /// Targets the inventory controller under the "sms" segment and streams the results of "Report"
    /// as an async sequence.
    /// </summary>
    public IAsyncEnumerable<InventoryBalance> Report(CancellationToken cancellation = default)
        => WithControllerName("inventory")
          .To(CmsSdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException(nameof(CmsSdkSetting.Uri)), "sms")
          .WithBearerToken(_cmsSetting?.Value?.Token ?? throw new ArgumentNullException(nameof(_cmsSetting.Value.Token)))
          .With(cancellation)
          .GetManyAsync<InventoryBalance>("Report");
}
