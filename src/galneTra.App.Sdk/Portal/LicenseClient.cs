/*
 * Client typed on pricing models and forms; once the base constructor has run, it calls WithEntity
 * with its own type, and its Add posts an order form without reading a result.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Platform.Standard.Http;
using galneTra.Portal.ViewModels.Orders.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Portal
{
    public class LicenseClient : ResilientHttpClient<PricingModel, PricingCreateForm, PricingUpdateForm>
    {
        public LicenseClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions)
            : base(resilientHttpClient, jsonSerializerOptions) => WithEntity<LicenseClient>();


        public Task Add(OrderCreateForm form) => Http.PostAsync(form);
        /// <summary>
        /// Adds no id or named value before GetAsync.
        /// </summary>
        public Task<PricingModel> Get() => Http.GetAsync<PricingModel>();

        public IAsyncEnumerable<PricingModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<PricingModel>();
    }
}
