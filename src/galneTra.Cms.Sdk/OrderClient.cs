/*
 * Sends order create requests to the remote CMS service. Typed model and form handling comes from
 * the ResilientHttpClient base. Add posts the form to the "Add" action at the static
 * CmsSdkSetting.Uri, and throws ArgumentNullException before any request when that URI is null.
 */
using System.Text.Json;
using galneTra.Cms.Standard;
using galneTra.Cms.ViewModels.Orders;
using galneTra.Cms.ViewModels.Orders.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;

namespace galneTra.Cms.Sdk;

/// <summary>
/// Generic order client.
/// </summary>
/// <param name="resilientHttpClient">The resilient http client.</param>
/// <param name="jsonSerializerOptions">The json serializer options.</param>
/// <param name="cmsSetting">The CMS setting.</param>
public class OrderClient(
    ResilientHttpClient resilientHttpClient, 
    JsonSerializerOptions jsonSerializerOptions, 
    ISetting<CmsSdkSetting> cmsSetting) : 
    ResilientHttpClient<OrderModel, CreateOrderForm, UpdateOrderForm>(resilientHttpClient, jsonSerializerOptions)
{
    /// <summary>
    /// Add reads the static CmsSdkSetting.Uri, not this instance. The field's name is only the
    /// parameter name in that exception.
    /// </summary>
    private readonly ISetting<CmsSdkSetting> _cmsSetting = cmsSetting;

    /// <inheritdoc />
    public Task Add(CreateOrderForm entity, CancellationToken cancellation = default) =>
        Http.To(CmsSdkSetting.Uri ?? throw new ArgumentNullException(nameof(_cmsSetting))).With(cancellation).PostAsync(entity, "Add");
}
