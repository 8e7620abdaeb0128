/*
 * Forwards new orders to the portal server. Each order form is posted through the resilient HTTP
 * client in the base class, using the static SdkSetting.Uri as the target address.
 */
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Portal.ViewModels.Orders;
using galneTra.Portal.ViewModels.Orders.Forms;
using System.Text.Json;

namespace galneTra.Portal.Sdk
{
    public class OrderSdkClient : ResilientHttpClient<OrderModel, OrderCreateForm, OrderUpdateForm>
    {
        private readonly ISetting<SdkSetting> _portalSetting;

        public OrderSdkClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions, ISetting<SdkSetting> portalSetting) : base(resilientHttpClient, jsonSerializerOptions)
        {
            _portalSetting = portalSetting;
        }

        public Task Add(OrderCreateForm entity, CancellationToken cancellation)
        {
            // A null SdkSetting.Uri throws ArgumentNullException before any request. The form is
            // posted to the "Add" action with no controller name set, unlike the business client.
            // The task is returned unawaited, so errors surface to the caller.
            var res = Http.To(SdkSetting.Uri ?? throw new System.ArgumentNullException(nameof(_portalSetting)))
                .With(cancellation)
                .PostAsync(entity, nameof(Add));

            return res;
        }
    }
}
