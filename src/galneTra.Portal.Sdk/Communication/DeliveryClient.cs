/*
 * Sends delivery orders to the marketplace service and streams inventory balances back from it.
 * Both calls target the API root under SdkSetting.Uri and authenticate with the bearer token held
 * in the injected setting. The token is read again on every call, so a connection made after this
 * client was built takes effect. Only Add checks for a missing token first and gives a message the
 * user can act on.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using galneTra.Portal.Standard;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Portal.Sdk.Communication
{
    public class DeliveryClient : ResilientHttpClient<DeliveryClient>
    {
        private readonly ISetting<SdkSetting> _portalSetting;

        public DeliveryClient(
            ResilientHttpClient httpClient,
            JsonSerializerOptions jsonSerializerOptions,
            ISetting<SdkSetting> portalSetting)
            : base(httpClient, jsonSerializerOptions)
        {
            _portalSetting = portalSetting;
        }

        public Task<Id> Add(CreateDeliveryForm entity, CancellationToken cancellation = default)
        {
            // A missing setting or token stops the order before any request is sent. The message
            // points the user to the portal page under SdkSetting.Uri.
            if (_portalSetting.Value?.Token == null)
                throw new Error(
                    Lang.You_are_not_connected_to_the_SMS_gateway,
                    string.Format(
                        Lang.Please_create_an_account_on__0__then_connect__1__first_,
                        SdkSetting.Uri.With("/portal"),
                        Lang.AppName));

            // The posted form comes back as the Id returned by the service, and the string "Add"
            // is passed along with it.
            return Http.To(SdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException(nameof(SdkSetting.Uri)))
                .WithBearerToken(_portalSetting?.Value?.Token ?? throw new ArgumentNullException(nameof(_portalSetting.Value.Token)))
                .With(cancellation)
                .PostAsync<Id>(entity, nameof(Add));
        }

        /// <summary>
        /// This is not an iterator method, so a missing token throws ArgumentNullException as soon
        /// as Report is called, before enumeration starts.
        /// </summary>
        public IAsyncEnumerable<InventoryBalance> Report(CancellationToken cancellation = default)
        {
            return WithControllerName("inventory")
                .To(SdkSetting.Uri.With("/api/") ?? throw new ArgumentNullException(nameof(SdkSetting.Uri)), "sms")
                .WithBearerToken(_portalSetting?.Value?.Token ?? throw new ArgumentNullException(nameof(_portalSetting.Value.Token)))
                .With(cancellation)
                .EnumerateAsync<InventoryBalance>(nameof(Report));
        }
    }
}
