/*
 * Reads billing plans and the invoices built from them. The base type is bound to the billing plan
 * model and its create and update forms.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances
{
    public class BillingPlanClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<BillingPlanModel, CreateBillingPlanForm, UpdateBillingPlanForm>(resilientHttpClient, jsonSerializerOptions)
    {
        /// <summary>
        /// All three arguments are of type Id, so swapping them still compiles. They reach To in
        /// the order id, groupId, campaignId, and callers must keep that order.
        /// </summary>
        public Task<BillingPlanModel> Get(Id id, Id groupId, Id campaignId) => Http.To(id, groupId, campaignId)
                                                                                    .GetAsync<BillingPlanModel>(nameof(Get));

        /// <summary>
        /// This Query streams name and Id pairs, while the other overload streams full models, and
        /// both call the "Query" action. Because groupId has no default, Query() with no arguments
        /// binds to the other overload.
        /// </summary>
        public IAsyncEnumerable<KeyValuePair<string, Id>> Query(Id? groupId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(groupId)
                                                                                                                                     .With(queryFilterFuncs)
                                                                                                                                     .EnumerateAsync<KeyValuePair<string, Id>>("Query");

        public IAsyncEnumerable<BillingPlanModel> Query(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                              .EnumerateAsync<BillingPlanModel>(nameof(Query));
        /// <summary>
        /// Invoices streams many BillingPlanModel items and Invoice fetches one, and the filter
        /// actions alone shape both requests.
        /// </summary>
        public IAsyncEnumerable<BillingPlanModel> Invoices(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                                 .EnumerateAsync<BillingPlanModel>(nameof(Invoices));

        public Task<BillingPlanModel> Invoice(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs)
                                                                                                   .GetAsync<BillingPlanModel>(nameof(Invoice));
    }
}
