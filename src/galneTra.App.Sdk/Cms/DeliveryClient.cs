/*
 * Records deliveries and reads them back. Add posts a form and returns the new record's Id. All
 * and Report stream delivery records and inventory balances, and each of those two can be narrowed
 * by optional query filters.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using System.Text.Json;

namespace galneTra.App.Sdk.Cms
{
    public class DeliveryClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<DeliveryClient>(httpClient, jsonSerializerOptions)
    {
        public Task<Id> Add(CreateDeliveryForm form) => Http.PostAsync<Id>(form, nameof(Add));
        /// <summary>
        /// Each action configures a QueryFilter. When the caller passes none, an empty array
        /// reaches With, so the caller adds no filter.
        /// </summary>
        public IAsyncEnumerable<DeliveryModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                         .EnumerateAsync<DeliveryModel>(nameof(All));

        public IAsyncEnumerable<InventoryBalance> Report(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                               .EnumerateAsync<InventoryBalance>(nameof(Report));
    }
}
