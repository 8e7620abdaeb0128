/*
 * Orders licences and reads pricing. Add posts an order form, Get fetches one PricingModel, and
 * All streams pricing entries narrowed by any query actions given.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Portal.ViewModels.Orders.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Cms
{
    public class LicenseClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<LicenseClient>(resilientHttpClient, jsonSerializerOptions)
    {
        /// <summary>
        /// The typed result of the post is exposed only as a plain Task. Callers can await
        /// completion but cannot read any reply.
        /// </summary>
        public Task Add(CreateOrderForm form) => Http.PostAsync<CreateOrderForm>(form, nameof(Add));
        public Task<PricingModel> Get() => Http.GetAsync<PricingModel>(nameof(Get));

        public IAsyncEnumerable<PricingModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                        .EnumerateAsync<PricingModel>(nameof(All));
    }
}
