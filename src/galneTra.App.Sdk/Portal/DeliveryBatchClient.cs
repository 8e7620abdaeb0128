/*
 * Client for delivery batches that adds a create call and two filtered listings.
 */
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Portal.ViewModels.MarketPlace.Inventories;
using System.Text.Json;

namespace galneTra.App.Sdk.Portal
{
    /// <summary>
    /// The base takes this class itself as its single type argument rather than model and form
    /// types, so the create and listing calls are written here with their own types.
    /// </summary>
    public class DeliveryBatchClient(ResilientHttpClient httpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<DeliveryBatchClient>(httpClient, jsonSerializerOptions)
    {
        #region Operations

        public Task<Id> Add(DeliveryBatchCreateForm groupForm) => Http.PostAsync<Id>(groupForm);

        public IAsyncEnumerable<DeliveryBatchModel> All(params Action<QueryFilter>[] queryFilterFuncs) =>
            Http.With(queryFilterFuncs)
                .EnumerateAsync<DeliveryBatchModel>();

        /// <summary>
        /// Streams InventoryBalance rows through the same filter chain as All.
        /// </summary>
        public IAsyncEnumerable<InventoryBalance> Report(params Action<QueryFilter>[] queryFilterFuncs) =>
            Http.With(queryFilterFuncs).EnumerateAsync<InventoryBalance>();


        #endregion
    }
}
